/*
 * Combines a front and a behind block list into one merged list. It records the merged list's Z
 * extent as Length and starts the stack level at 1. The merged list is built once in the
 * constructor. Replacing the first or second list later does not rebuild it or change Length,
 * while Weight is read from the merged list on every call.
 */
using LoadMaster.Compute.BaseType;

namespace Packing.Merging {
    internal class BlockMerger {
        #region Fields

        float _length;
        BlockList _firstBlocks;
        BlockList _secondBlocks;
        readonly BlockList _mergedBlocks;
        int _stackLevel;
        
        #endregion

        #region 构造器/析构器
        
        internal BlockMerger(BlockList Front, BlockList Behind) {
            SetFirstBlocks(Front);
            SetSecondBlocks(Behind);
            _mergedBlocks = new BlockList();
            // A null or empty list is skipped, so the merge still works when either side is
            // missing.
            if (GetFirstBlocks() != null && GetFirstBlocks().Count > 0) {
                GetMergedBlocks().AddRange(GetFirstBlocks());
            }

            if (GetSecondBlocks() != null && GetSecondBlocks().Count > 0) {
                GetMergedBlocks().AddRange(GetSecondBlocks());
            }

            // Z extent of both lists together: front occupying Z 0–400 and behind 400–900 give a
            // Length of 900.
            Length = GetMergedBlocks().MaxZOccupied - GetMergedBlocks().MinZOccupied;
            SetStackLevel(1);
        }
        #endregion

        #region Properties

        internal float Length {
            get { return _length; }
            set { _length = value; }
        }

        #endregion

        internal BlockList GetFirstBlocks() {
            return _firstBlocks;
        }

        internal void SetFirstBlocks(BlockList bl) {
            _firstBlocks = bl;
        }

        internal BlockList GetSecondBlocks() {
            return _secondBlocks;
        }

        internal void SetSecondBlocks(BlockList bl) {
            _secondBlocks = bl;
        }

        internal BlockList GetMergedBlocks() {
            return _mergedBlocks;
        }

        internal int GetStackLevel() {
            return _stackLevel;
        }

        internal void SetStackLevel(int status) {
            _stackLevel = status;
        }

        internal float Weight {
            get { return _mergedBlocks.TotalWeight; }
        }
    }
}
