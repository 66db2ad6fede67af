using System.Collections.Generic;
using LoadMaster.BusinessObject;

namespace LoadMaster.Graphic
{
    /// <summary>
    /// What a drawing of one packed unit shows: the blocks drawn, the blocks picked out, the block
    /// of the current loading step and the blocks that lie outside the container.
    /// </summary>
    public class RenderState
    {
        /// <summary>
        /// Every block of the unit is shown; none is picked out.
        /// </summary>
        public RenderState(PackedUnit unit)
        {
            VisualList = new List<LoadBlock>(unit.LoadBlocks);
            SelectedList = new List<LoadBlock>();
            OutOfContainerList = new List<LoadBlock>();
        }

        public LoadBlock ActivateBlock { get; set; }

        public List<LoadBlock> VisualList { get; private set; }

        public List<LoadBlock> SelectedList { get; private set; }

        public List<LoadBlock> OutOfContainerList { get; private set; }
    }
}
