/*
 * Draws 256 by 256 label images with GDI+ and uploads them as OpenGL textures, three per load
 * block or per plain colour. A build call first fills three TextureImageInformation entries
 * (background, mark, text). CreateImages then draws one bitmap for each entry, and
 * GenerateTextures reserves three texture names, uploads each bitmap through LoadTexture and
 * disposes the bitmaps. Which mark goes into which slot follows the block's LocType. Whether a
 * block gets its colour and name depends on the RenderState's active block and the static
 * ShowAllLabels flag. Both static flags are read while drawing, so changes show only in textures
 * built afterwards.
 */
namespace LoadMaster.Texturing
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using CsGL.OpenGL;
    using LoadMaster.BusinessObject;
    using LoadMaster.Graphic;
    using LoadMaster.Localization;

    internal static class LoadBlockTextures
    {
        /// <summary>
        /// Read by CreateBlockTextureInfos: when true, only the active block keeps its colour and
        /// name, and every other block gets a blank white texture set.
        /// </summary>
        public static bool ShowAllLabels;
        /// <summary>
        /// Read by DrawTextureImage: when true, a localized direction word is drawn next to each
        /// face's mark.
        /// </summary>
        public static bool ShowDirectionText;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint[] BuildColorTextures(Color color)
        {
            // Same pipeline as BuildBlockTextures but with no text, and always using the LocType 0
            // mark layout.
            return GenerateTextures(CreateImages(CreateColorTextureInfos(color)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static TextureImageInformation[] CreateColorTextureInfos(Color color)
        {
            // Slot order 0, 1, 2 matches the marks set below and the texture name order
            // GenerateTextures returns.
            var textureBase = new TextureImageInformation[] { new TextureImageInformation(), new TextureImageInformation(), new TextureImageInformation() };
            textureBase[0].BackColor = color;
            textureBase[1].BackColor = color;
            textureBase[2].BackColor = color;

            textureBase[0].Mark = MarkType.FrontVertical;
            textureBase[1].Mark = MarkType.SideVertical;
            textureBase[2].Mark = MarkType.Top;

            return textureBase;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint[] BuildBlockTextures(LoadBlock block, RenderState state)
        {
            return GenerateTextures(CreateImages(CreateBlockTextureInfos(block, state)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Image> CreateImages(TextureImageInformation[] infos)
        {
            List<Image> listImage = new List<Image>();

            for (int i = 0; i < infos.Length; i++)
            {
                listImage.Add(DrawTextureImage(infos[i]));
            }

            return listImage;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Image DrawTextureImage(TextureImageInformation info)
        {
            // Fixed 256 by 256 size, so every coordinate below assumes this canvas; the bitmap is
            // returned to the caller, who owns and disposes it.
            Bitmap toDrawBmp = new Bitmap(256, 256);

            Font font = null;
            Font fontArow = null;
            Graphics g = null;
            SolidBrush drawBrush = null;
            SolidBrush drawArowBrush = null;
            SolidBrush drawMarkBrush = null;

            try
            {
                // Label font comes from RenderInforDict, while the direction font is fixed at size
                // 40.
                font = new Font(RenderInforDict.FontName, RenderInforDict.FontSize, FontStyle.Bold);
                fontArow = new Font(RenderInforDict.FontName, 40, FontStyle.Regular);

                g = Graphics.FromImage(toDrawBmp);
                drawBrush = new SolidBrush(info.BackColor);
                drawArowBrush = new SolidBrush(Color.Black);
                drawMarkBrush = new SolidBrush(Color.Black);

                // Horizontal arrow pointing left: the tip is at (5,128), the head's base runs
                // along x=60 from y=100 to y=156, and the shaft spans x=60..195 between y=120 and
                // y=136.
                Point[] leftArrow = {
                                    new Point(60, 100),
                                    new Point(5, 128),
                                    new Point(60, 156),
                                    new Point(60,136),
                                    new Point(195, 136),
                                    new Point(195, 120),
                                    new Point(60, 120),
                                    new Point(60, 100)
                                };
                // Vertical arrow pointing up: the tip is at (128,55), the head's base runs along
                // y=110 from x=100 to x=156, and the shaft spans y=110..245 between x=120 and
                // x=136.
                Point[] upArrow = {
                                    new Point(100, 110),
                                    new Point(128, 55),
                                    new Point(156, 110),
                                    new Point(136,110),
                                    new Point(136, 245),
                                    new Point(120, 245),
                                    new Point(120, 110),
                                    new Point(100, 110)
                                };
                // The background is filled first so the arrow and text are painted over it.
                g.FillRectangle(drawBrush, new Rectangle(new Point(0, 0), new Size(256, 256)));

                // Only the front marks get an arrow; Top and the two side marks only get the
                // optional direction word, and any other mark draws nothing here.
                switch (info.Mark)
                {
                    case MarkType.FrontHorizon:
                        g.FillPolygon(drawArowBrush, leftArrow);

                        if (ShowDirectionText)
                        {
                            g.DrawString(
                                           ApplicationStrings.FrontDir,
                                           fontArow,
                                           drawArowBrush,
                                           new Rectangle(new Point(140, 140), new Size(100, 100)));
                        }

                        break;
                    case MarkType.FrontVertical:
                        g.FillPolygon(drawArowBrush, upArrow);
                        if (ShowDirectionText)
                        {
                            g.DrawString(
                                           ApplicationStrings.FrontDir,
                                           fontArow,
                                           drawArowBrush,
                                           new Rectangle(new Point(140, 140), new Size(100, 100)));
                        }

                        break;
                    case MarkType.Top:
                        if (ShowDirectionText)
                        {
                            g.DrawString(
                                           ApplicationStrings.TopSide,
                                           fontArow,
                                           drawArowBrush,
                                           new Rectangle(new Point(140, 150), new Size(100, 100)));
                        }

                        break;
                    case MarkType.SideVertical:
                    case MarkType.SideHorizon:
                        if (ShowDirectionText)
                        {
                            g.DrawString(
                               ApplicationStrings.SideDir,
                                           fontArow,
                                           drawArowBrush,
                                           new Rectangle(new Point(140, 140), new Size(100, 100)));
                        }

                        break;
                }

                // Text is drawn last, on top of the arrow, wrapped inside a 245 square inset 5
                // pixels from the corner.
                if (info.TextForDraw != string.Empty)
                {
                    g.DrawString(
                                   info.TextForDraw,
                                   font,
                                   drawMarkBrush,
                                   new Rectangle(new Point(5, 5), new Size(245, 245)));
                }

            }
            finally
            {
                // GDI+ objects are released here even if drawing throws, but the bitmap itself is
                // not, because it is the result.
                if (fontArow != null)
                {
                    fontArow.Dispose();
                }

                if (font != null)
                {
                    font.Dispose();
                }

                if (drawBrush != null)
                {
                    drawBrush.Dispose();
                }

                if (drawArowBrush != null)
                {
                    drawArowBrush.Dispose();
                }

                if (drawMarkBrush != null)
                {
                    drawMarkBrush.Dispose();
                }

                if (g != null)
                {
                    g.Dispose();
                }
            }

            // If an exception escapes the try block, this bitmap is not returned and is not
            // disposed here.
            return toDrawBmp;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static TextureImageInformation[] CreateBlockTextureInfos(LoadBlock block, RenderState state)
        {
            TextureImageInformation[] spideyWebsTextures = new TextureImageInformation[3];
            spideyWebsTextures[0] = new TextureImageInformation();
            spideyWebsTextures[1] = new TextureImageInformation();
            spideyWebsTextures[2] = new TextureImageInformation();

            string goodsName;
            // The block gets its colour and name when it equals the RenderState's active block, or
            // for every block when ShowAllLabels is false.
            if (block.Equals(state.ActivateBlock)
               || !ShowAllLabels)
            {
                goodsName = block.GoodsName;

                spideyWebsTextures[0].TextForDraw = goodsName;
                spideyWebsTextures[1].TextForDraw = goodsName;
                spideyWebsTextures[2].TextForDraw = goodsName;

                spideyWebsTextures[0].BackColor = Color.FromArgb(block.GColor);
                spideyWebsTextures[1].BackColor = Color.FromArgb(block.GColor);
                spideyWebsTextures[2].BackColor = Color.FromArgb(block.GColor);

                // LocType picks which mark each of the three slots shows. For example, LocType 2
                // puts FrontHorizon in slot 0, Top in slot 1 and SideHorizon in slot 2. Values
                // outside 0..5 leave Mark as the TextureImageInformation constructor set it.
                switch (block.LocType)
                {
                    case 0:

                        spideyWebsTextures[0].Mark = MarkType.FrontVertical;
                        spideyWebsTextures[1].Mark = MarkType.SideVertical;
                        spideyWebsTextures[2].Mark = MarkType.Top;

                        break;

                    case 1:

                        spideyWebsTextures[0].Mark = MarkType.SideVertical;
                        spideyWebsTextures[1].Mark = MarkType.FrontVertical;
                        spideyWebsTextures[2].Mark = MarkType.Top;

                        break;

                    case 2:

                        spideyWebsTextures[0].Mark = MarkType.FrontHorizon;
                        spideyWebsTextures[1].Mark = MarkType.Top;
                        spideyWebsTextures[2].Mark = MarkType.SideHorizon;

                        break;

                    case 3:

                        spideyWebsTextures[0].Mark = MarkType.Top;
                        spideyWebsTextures[1].Mark = MarkType.FrontHorizon;
                        spideyWebsTextures[2].Mark = MarkType.SideHorizon;

                        break;

                    case 4:

                        spideyWebsTextures[0].Mark = MarkType.Top;
                        spideyWebsTextures[1].Mark = MarkType.SideVertical;
                        spideyWebsTextures[2].Mark = MarkType.FrontVertical;

                        break;

                    case 5:

                        spideyWebsTextures[0].Mark = MarkType.SideHorizon;
                        spideyWebsTextures[1].Mark = MarkType.Top;
                        spideyWebsTextures[2].Mark = MarkType.FrontHorizon;

                        break;
                }
            }
            else
            {
                // Non-highlighted blocks get no label and a white background in all three slots,
                // and this method assigns them no Mark.
                goodsName = string.Empty;

                spideyWebsTextures[0].TextForDraw = goodsName;
                spideyWebsTextures[1].TextForDraw = goodsName;
                spideyWebsTextures[2].TextForDraw = goodsName;

                spideyWebsTextures[0].BackColor = Color.White;
                spideyWebsTextures[1].BackColor = Color.White;
                spideyWebsTextures[2].BackColor = Color.White;
            }

            return spideyWebsTextures;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint[] GenerateTextures(List<Image> images)
        {
            // Three names are always reserved, so the list of images is expected to hold at most
            // three entries.
            uint[] e = new uint[3];
            GL.glGenTextures(3, e);
            for (int i = 0; i < images.Count; i++)
            {
                LoadTexture((Bitmap)images[i], e[i]);
            }

            // The bitmaps are only needed until their pixels are uploaded, so they are disposed
            // once every texture is loaded.
            foreach (Image a in images)
            {
                a.Dispose();
            }

            return e;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void LoadTexture(Bitmap bitmap, uint textureId)
        {
            // Rotating 180 degrees and then flipping on X gives a vertical flip, so the row order
            // is reversed in place before the pixels are handed to OpenGL.
            bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // The pixels are locked as 24-bit RGB so Scan0 points to readable rows for the upload
            // below.
            BitmapData data = bitmap.LockBits(
                rect,
                ImageLockMode.ReadOnly,
                PixelFormat.Format24bppRgb);

            // The texture is bound and configured while enabled, then disabled again, so this
            // method leaves that capability off for the caller.
            OpenGL.glEnable(3553u);
            OpenGL.glBindTexture(3553u, textureId);
            GL.glTexParameteri(3553u, 10241u, 9729u);
            GL.glTexParameteri(3553u, 10240u, 9729u);
            GL.glTexParameteri(3553u, 10242u, 10497u);
            GL.glTexParameteri(3553u, 10243u, 10497u);
            GL.glTexImage2D(3553u, 0, 32849, bitmap.Width, bitmap.Height, 0, 32992u, 5121u, data.Scan0);
            OpenGL.glDisable(3553u);
            // Unlocking happens only after glTexImage2D has read from Scan0, because the pointer
            // is valid only while the bits are locked.
            bitmap.UnlockBits(data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Dictionary<LoadBlock, uint[]> BuildBlockTextureMap(PackedUnit unit, RenderState state)
        {
            Dictionary<LoadBlock, uint[]> dictionary = new Dictionary<LoadBlock, uint[]>();
            // Each block gets its own three new texture names. Add throws if two blocks in the
            // list are equal by the dictionary's key comparison.
            foreach (LoadBlock current in unit.LoadBlocks)
            {
                uint[] value = BuildBlockTextures(current, state);
                dictionary.Add(current, value);
            }
            return dictionary;
        }
    }
}
