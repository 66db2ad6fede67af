/*
 * Shared enumerations and contracts for the compute layer: how items are encased, item shape, how
 * remainders are dealt with, encase types, the axis a section runs along, and interfaces for an
 * order item and a packed container.
 */
using System;
using LoadMaster.BusinessObject;
using LoadMaster.Graphic;

namespace LoadMaster.Compute.BaseType
{
    public enum EncaseManner
    {
        Naked,
        MixOnPallet,
        PointedCaseContainer,
        PoinitedSKU,
        ControlByApplication,
    }

    public enum ShapeType
    {
        Cube,
        Cylinder,
    }

    public enum RemainderDeal
    {
        DirectPack,
        PartUnit,
        MixCase,
        Spread,
    }

    public enum EncaseType
    {
        Normal,
        PalletCase,
        BigBox,
        UnitSKU,
        PartSKU,
        CombineSKU,
        InnerCase,
        CombinePallet,
        NestPallet,
    }

    public enum SectionDir
    {
        X,
        Y,
        Z,
    }

    /// <summary>
    /// An order line with a fixed ID; Quantity, sort key, sequence, priority, padding flag and
    /// group name can be set, while totals and per-unit weight and volume are read-only.
    /// </summary>
    public interface IOrderItem
    {
        Guid ID { get; }
        string Name { get; set; }
        int Quantity { get; set; }
        double SortKey { get; set; }
        int PackSequence { get; set; }
        int PackPriority { get; set; }
        bool IsPadding { get; set; }
        string GroupName { get; set; }
        float TotalWeight { get; }
        float TotalVolume { get; }
        float Weight { get; }
        float Volume { get; }

        /// <summary>
        /// Returns a new IOrderItem; how deep the copy goes is up to the implementer.
        /// </summary>
        IOrderItem GetClone();
    }

    /// <summary>
    /// A packed container: its Container, the placed Blocks, the RestVolumes still free, a Quantity
    /// and three read-only dimensions.
    /// </summary>
    public interface IPackedContainer
    {
        Guid ID { get; }
        Container Container { get; }
        BlockList Blocks { get; }

        VolumeList RestVolumes { get; }
        int Quantity { get; }
        float Width { get; }
        float Height { get; }
        float Length { get; }
    }
}
