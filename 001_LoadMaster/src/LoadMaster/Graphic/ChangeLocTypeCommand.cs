namespace LoadMaster.Graphic
{
    using System.Diagnostics.CodeAnalysis;
    using LoadMaster.BusinessObject;

    /// <summary>
    /// Command for change location type of goods
    /// </summary>
    public class ChangeLocTypeCommand : CommandBase
    {
        /// <summary>
        /// Callback run after every UnDo and ReDo so the view can redraw with the changed location
        /// type.
        /// </summary>
        private RelativeUpdate relativeUpdate;

        /// <summary>
        ///  Block being changed
        /// </summary>
        private LoadBlock block = null;

        /// <summary>
        /// old location type
        /// </summary>
        private int oldLocType = 0;

        /// <summary>
        /// new location type
        /// </summary>
        private int newLocType = 0;

        /// <summary>
        /// Initializes a new instance of the ChangeLocTypeCommand class.
        /// </summary>
        /// <param name="currentUnit">The current unit.</param>
        /// <param name="block">The block.</param>
        /// <param name="oldLocType">Old location type.</param>
        /// <param name="newLocType">New location type.</param>
        /// <param name="updateMethod">The update method.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed. Object can't be disposed."), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ChangeLocTypeCommand(PackedUnit currentUnit, LoadBlock block, int oldLocType, int newLocType, RelativeUpdate updateMethod)
        {
            this.block = block;
            this.oldLocType = oldLocType;
            this.newLocType = newLocType;
            this.relativeUpdate = updateMethod;

            // The unit is recorded so that whoever runs the command knows which unit to refresh.
            this.AffectUnits.Add(currentUnit);
        }

        /// <summary>
        /// UnDo this command
        /// </summary>
        public override void UnDo()
        {
            // The stored old value is restored as given, without reading the block's current
            // value. UnDo is therefore only correct right after the matching ReDo or the original
            // change.
            this.block.LocType = this.oldLocType;
            this.relativeUpdate.Invoke();
        }

        /// <summary>
        /// RedDo this command
        /// </summary>
        public override void ReDo()
        {
            // ReDo sets the new value directly, so running it twice has the same effect as running
            // it once.
            this.block.LocType = this.newLocType;
            this.relativeUpdate.Invoke();
        }
    }
}
