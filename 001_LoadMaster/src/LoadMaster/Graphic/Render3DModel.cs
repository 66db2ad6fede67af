/*
 * Enumerations and one delegate for the 3D view: camera view directions, ways to divide a block,
 * text placement beside an image, marker types, line states, view modes and movement directions.
 */
using System.ComponentModel.Design;
using LoadMaster.Compute.BaseType;

namespace LoadMaster.Graphic
{
    public enum ViewDirection
    {
        Top,
        Bottom,
        LeftSide,
        RightSide,
        Back,
        Front,
        RightBack,
        LeftBack,
        RightFront,
        LeftFront,
    }

    /// <summary>
    /// Splits a block by row, column, layer, into four parts, or keeps it whole.
    /// </summary>
    public enum BlockDividType
    {
        row,
        column,
        layer,
        four_part,
        whole,
    }

    public enum TextAndImage
    {
        TextTop,
        TextLeft,
    }

    /// <summary>
    /// Delegate with no parameters and no return value, so its handlers receive no data.
    /// </summary>
    public delegate void RelativeUpdate();

    public enum MarkType
    {
        None,
        Top,
        SideVertical,
        SideHorizon,
        FrontVertical,
        FrontHorizon
    }

    public enum LineType
    {
        Normal,
        Selected,
        OutOfContainer,
    }

    public enum ViewMode
    {
        Normal,
        BarycenterOnly,
        BarycenterAndWire,
    }

    public enum Direction
    {
        Left,
        Right,
        Forward,
        Backward,
        Up,
        Down,
    }
}
