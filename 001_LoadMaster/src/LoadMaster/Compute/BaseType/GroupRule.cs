/*
 * Describes one level of package grouping: a key naming the property to group by, a depth, four
 * flags, and a link to the next rule. The links form a chain that EnvelopeSearchResult walks one
 * level at a time.
 */
using LoadMaster.Localization;
namespace LoadMaster.Compute.BaseType
{
    public class GroupRule
    {
        /// <summary>
        /// Each accessor pair reads and writes the field used in its body; for example, the depth
        /// is kept in _id and the mixable flag in _IsIndex.
        /// </summary>
        private int _id;
        private string _Property;
        private bool _IsIndex;
        private bool _IsMinLoadRate;
        private bool _IsMinContainerCount;
        private bool _IsMaxCubeRate;
        /// <summary>
        /// Null ends the chain.
        /// </summary>
        private GroupRule _nextGroup; 

        internal int GetDepth()
        {
            return _id;
        }

        internal void SetDepth(int value)
        {
            _id = value;
        }

        internal string GetGroupKey()
        {
            return _Property;
        }

        internal void SetGroupKey(string value)
        {
            _Property = value;
        }

        internal bool GetMixable()
        {
            return _IsIndex;
        }

        internal void SetMixable(bool value)
        {
            _IsIndex = value;
        }

        internal bool GetUpright()
        {
            return _IsMinLoadRate;
        }

        internal void SetUpright(bool value)
        {
            _IsMinLoadRate = value;
        }

        internal bool GetStackable()
        {
            return _IsMinContainerCount;
        }

        internal void SetStackable(bool value)
        {
            _IsMinContainerCount = value;
        }

        internal bool GetSingle()
        {
            return _IsMaxCubeRate;
        }

        internal void SetSingle(bool value)
        {
            _IsMaxCubeRate = value;
        }

        internal GroupRule GetNextRule()
        {
            return _nextGroup;
        }

        internal void SetNextRule(GroupRule value)
        {
            _nextGroup = value;
        }
    }

}
