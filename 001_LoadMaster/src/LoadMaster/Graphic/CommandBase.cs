namespace LoadMaster.Graphic
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using LoadMaster.BusinessObject;

    /// <summary>
    /// Abstract command; CommandPatten
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        /// <summary>
        /// Initializes a new instance of the CommandBase class.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed. Object will be disposed later."), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CommandBase()
        {
            // The list is created here so that subclasses can add to it in their constructors
            // without a null check.
            this.AffectUnits = new List<PackedUnit>();
        }

        /// <summary>
        /// Gets or sets affect unit
        /// </summary>
        public List<PackedUnit> AffectUnits { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// UnDo this command
        /// </summary>
        public abstract void UnDo();

        /// <summary>
        /// RedDo this command
        /// </summary>
        public abstract void ReDo();
    }
}
