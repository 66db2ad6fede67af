/*
 * Extends PackedContainer with two extra volume lists, left and right, alongside the volume list
 * that is also handed to the base constructor.
 */
using LoadMaster.Compute.BaseType;

namespace VolumePacking
{
    internal class PackedVolumeContainer : PackedContainer
    {
        /// <summary>
        /// Holds the same list passed to the base; the left and right lists are fixed after
        /// construction and returned by reference.
        /// </summary>
        private VolumeList _volumes;
        private readonly VolumeList _leftVolumes;
        private readonly VolumeList _rightVolumes;

        public PackedVolumeContainer(Container container, BlockList blocks, VolumeList leftVolumes, VolumeList rightVolumes, VolumeList volumes)
            : base(container, blocks, volumes)
        {
            _volumes = volumes;
            _leftVolumes = leftVolumes;
            _rightVolumes = rightVolumes;
        }

        public VolumeList GetRightVolumes()
        {
            return _rightVolumes;
        }

        public VolumeList GetLeftVolumes()
        {
            return _leftVolumes;
        }
    }
}
