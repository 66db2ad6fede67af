/*
 * Graphics enums for the render target and the text shown on textures, plus an ICommand contract
 * whose UnDo and ReDo reverse and repeat an action.
 */
using LoadMaster.BusinessObject;

namespace LoadMaster.Graphic
{
    public enum RenderTarget
    {
        Image,
        Screen,
    }

    public enum TextureType
    {
        ShowName,
        ShowDescription,
        ShowLocateMode,
        ShowPileMode,
        ShowPosition,
        ShowPackedSize,
        ShowOccupiedDimention,
        ShowWeight,
    }

    public interface ICommand
    {
        void UnDo();
        void ReDo();
    }
}
