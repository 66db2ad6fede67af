/*
 * Supplies random colours from a fixed palette held in static state: one shared Random and one
 * list, both built once by the static constructor before first use. GetColor draws from the whole
 * list. GetIntColor draws only from its first twelve entries and packs the chosen colour into one
 * ARGB integer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LoadMaster.BusinessObject
{
    public static class RandomColor
    {
        static Random ran;

        static List<Color> colorCollection;
        static RandomColor()
        {
            ran = new Random();
            colorCollection = new List<Color>()
            {
                Color.Blue
                ,Color.Brown
                ,Color.Cyan
                ,Color.DarkGray
                ,Color.Gray
                ,Color.Green
                ,Color.LightGray
                ,Color.Magenta
                ,Color.Orange
                ,Color.Purple
                ,Color.Red
                ,Color.Yellow
                ,Color.AliceBlue
                ,Color.Aqua
                ,Color.Azure
                ,Color.Beige
                ,Color.Bisque
                ,Color.BlueViolet
                ,Color.BurlyWood
                ,Color.Chocolate
                ,Color.Crimson
                ,Color.Cyan
                ,Color.DarkKhaki
                ,Color.DarkSalmon
                ,Color.DeepPink
                ,Color.LightYellow
                ,Color.LimeGreen
                ,Color.MediumSeaGreen
                ,Color.MediumTurquoise
                ,Color.MediumVioletRed
                ,Color.OrangeRed
              };
        }
        /// <summary>
        /// GetColor
        /// </summary>
        /// <returns>Color</returns>
        public static Color GetColor()
        {
            // The upper bound is exclusive, so every colour of the collection can be picked;
            // Cyan appears twice.
            return colorCollection[ran.Next(0, colorCollection.Count)];
        }

        /// <summary>
        /// GetIntColor
        /// </summary>
        public static int GetIntColor()
        {
            // The upper bound 12 is exclusive, so only indices 0 to 11 (Blue through Yellow) can
            // be picked; the colours added after Yellow are reachable only through GetColor.
            Color t = colorCollection[ran.Next(0, 12)];

            // Alpha goes in the top byte, then red, green and blue; for Blue (A 255, R 0, G 0, B
            // 255) this gives 0xFF0000FF, which as a signed int is -16776961.
            return (t.A << 24) + (t.R << 16) + (t.G << 8) + t.B;
        }
    }
}
