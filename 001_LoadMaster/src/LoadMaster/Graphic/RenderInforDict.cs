using System;
using System.Collections.Generic;
using System.Linq;

namespace LoadMaster.Graphic
{
    /// <summary>
    /// Which texts are written on the blocks of the 3D view and the images.
    /// </summary>
    public static class RenderInforDict
    {
        static RenderInforDict()
        {
            ShowInformation = true;
            DisplayInformationDict = Enum.GetValues(typeof(TextureType)).Cast<TextureType>().ToDictionary(t => t, t => t == TextureType.ShowName);
        }

        /// <summary>
        /// Whether blocks carry texts at all.
        /// </summary>
        public static bool ShowInformation { get; set; }

        /// <summary>
        /// The texts shown, by kind.
        /// </summary>
        public static Dictionary<TextureType, bool> DisplayInformationDict { get; private set; }
    }
}
