using System;
using System.Collections.Generic;
using System.Linq;

namespace LoadMaster.Graphic
{
    /// <summary>
    /// Which texts are written on the blocks of the 3D view and the images.
    /// </summary>
    public class RenderInforDict
    {
        static RenderInforDict()
        {
            ShowInformation = true;
            FontName = System.Drawing.SystemFonts.DefaultFont.FontFamily.Name;
            FontSize = 24;
            DisplayInformationDict = Enum.GetValues(typeof(TextureType)).Cast<TextureType>().ToDictionary(t => t, t => t == TextureType.ShowName);
        }

        /// <summary>
        /// Whether blocks carry texts at all.
        /// </summary>
        public static bool ShowInformation { get; set; }

        /// <summary>
        /// The font of the texts written on the block faces.
        /// </summary>
        public static string FontName { get; set; }

        public static float FontSize { get; set; }

        /// <summary>
        /// The texts shown, by kind.
        /// </summary>
        public static Dictionary<TextureType, bool> DisplayInformationDict { get; private set; }
    }
}
