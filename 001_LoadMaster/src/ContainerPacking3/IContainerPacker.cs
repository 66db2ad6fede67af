using LoadMaster.Compute.BaseType;
using ContainerPacking4;

namespace ContainerPacking3
{
    /// <summary>
    /// Fills one container from the given packing context.
    /// </summary>
    internal interface IContainerPacker
    {
        PackedContainer PackContainer(PackingContext context);
    }
}
