/*
 * Contract for packing one container from a packing context into a result.
 */
using LoadMaster.Compute.BaseType;

namespace ContainerPacking
{
    internal interface IContainerPacker
    {
        PackedContainer PackContainer(PackingContext context);
    }
}
