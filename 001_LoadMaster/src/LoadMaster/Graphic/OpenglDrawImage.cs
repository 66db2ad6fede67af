using System;
using System.Collections.Generic;
using System.Drawing;
using CsGL.OpenGL;
using LoadMaster.BusinessObject;
using LoadRendering;

namespace LoadMaster.Graphic
{
    /// <summary>
    /// Draws packed units through LoadRenderer into off-screen pictures: the whole unit and one
    /// picture per loading step for the reports, and the pictures of the 3D view.
    /// </summary>
    public static class OpenglDrawImage
    {
        /// <summary>
        /// Report pictures of loading steps: only the block of the step keeps its colour.
        /// </summary>
        public static bool StepView;

        /// <summary>
        /// In step pictures, the blocks of earlier steps keep their colours and texts too.
        /// </summary>
        public static bool ShowNoActiveBlockInformationInReportImage;

        public static Image DrawSingleBig3DImage(PackedUnit unit, int width, int height)
        {
            StepView = false;
            using (var context = new OffScreenContext(width, height))
            {
                return Draw(context, unit, new RenderState(unit), ViewDirection.RightFront, RenderTarget.Image);
            }
        }

        /// <summary>
        /// One picture a block, in loading order: the blocks loaded so far, the last one marked.
        /// </summary>
        public static List<Image> DrawStep3DImages(PackedUnit unit, int width, int height, bool showNoActiveBlockInformation)
        {
            StepView = true;
            ShowNoActiveBlockInformationInReportImage = showNoActiveBlockInformation;
            var images = new List<Image>();
            using (var context = new OffScreenContext(width, height))
            {
                for (int step = 1; step <= unit.LoadBlocks.Count; step++)
                {
                    images.Add(Draw(context, unit, StepState(unit, step), ViewDirection.RightFront, RenderTarget.Image));
                }
            }
            return images;
        }

        public static List<Image> DrawStep3DImagesWithControl(PackedUnit unit, int width, int height, bool showNoActiveBlockInformation)
        {
            return DrawStep3DImages(unit, width, height, showNoActiveBlockInformation);
        }

        /// <summary>
        /// The picture of the 3D view, seen from the given side.
        /// </summary>
        public static Image Draw3DImage(PackedUnit unit, RenderState state, int width, int height, ViewDirection direction)
        {
            using (var context = new OffScreenContext(width, height))
            {
                return Draw(context, unit, state, direction, RenderTarget.Screen);
            }
        }

        /// <summary>
        /// The blocks of the first steps shown, the last of them active and picked out.
        /// </summary>
        public static RenderState StepState(PackedUnit unit, int step)
        {
            var state = new RenderState(unit);
            state.VisualList.RemoveRange(step, state.VisualList.Count - step);
            state.ActivateBlock = unit.LoadBlocks[step - 1];
            return state;
        }

        private static Image Draw(OffScreenContext context, PackedUnit unit, RenderState state, ViewDirection direction, RenderTarget target)
        {
            context.MakeCurrent();
            OpenGL.glViewport(0, 0, context.Width, context.Height);
            OpenGL.glClearColor(1, 1, 1, 1);
            OpenGL.glClear(GL.GL_COLOR_BUFFER_BIT | GL.GL_DEPTH_BUFFER_BIT);
            OpenGL.glEnable(GL.GL_DEPTH_TEST);
            // The container is drawn with its faces turned inward, so the walls facing the viewer
            // are culled and the load inside shows.
            OpenGL.glEnable(GL.GL_CULL_FACE);
            OpenGL.glEnable(GL.GL_BLEND);
            OpenGL.glBlendFunc(GL.GL_SRC_ALPHA, GL.GL_ONE_MINUS_SRC_ALPHA);
            OpenGLShapes.CubeDisplayLists.CreateAllLists();

            ContainerType container = unit.ContainerType;
            float sizeX = Math.Max(container.InnerX, container.OutX);
            float sizeY = Math.Max(container.InnerY, container.OutY);
            float sizeZ = Math.Max(container.InnerZ, container.OutZ);
            float baseY = container.Type == CategoryOfContainer.FlatPallet ? container.OutY : 0;
            foreach (LoadBlock block in unit.LoadBlocks)
            {
                sizeX = Math.Max(sizeX, block.XPos + block.XSize);
                sizeY = Math.Max(sizeY, baseY + block.YPos + block.YSize);
                sizeZ = Math.Max(sizeZ, block.ZPos + block.ZSize);
            }
            // Room for the dimension labels beside the container.
            double radius = Math.Sqrt(sizeX * sizeX + sizeY * sizeY + sizeZ * sizeZ) / 2 + 1;
            double aspect = (double)context.Width / context.Height;
            OpenGL.glMatrixMode(GL.GL_PROJECTION);
            OpenGL.glLoadIdentity();
            OpenGL.glOrtho(-radius * aspect, radius * aspect, -radius, radius, -10 * radius, 10 * radius);
            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            OpenGL.glLoadIdentity();
            Turn(direction);
            OpenGL.glTranslatef(-sizeX / 2, -sizeY / 2, -sizeZ / 2);

            LoadRenderer.CurrentRenderTarget = target;
            try
            {
                LoadRenderer.DrawPackedUnit(unit, state, ViewMode.Normal);
                LoadRenderer.DrawSelectedOutlines(state.SelectedList);
                LoadRenderer.DrawOutOfContainerBlocks(state);
            }
            finally
            {
                LoadRenderer.CurrentRenderTarget = RenderTarget.Screen;
            }
            return context.ToBitmap();
        }

        /// <summary>
        /// Turns the unit so that the given side faces the viewer; the length runs along Z, the
        /// width along X and the height along Y.
        /// </summary>
        private static void Turn(ViewDirection direction)
        {
            switch (direction)
            {
                case ViewDirection.Top:
                    OpenGL.glRotatef(90, 1, 0, 0);
                    break;
                case ViewDirection.Bottom:
                    OpenGL.glRotatef(-90, 1, 0, 0);
                    break;
                case ViewDirection.LeftSide:
                    OpenGL.glRotatef(90, 0, 1, 0);
                    break;
                case ViewDirection.RightSide:
                    OpenGL.glRotatef(-90, 0, 1, 0);
                    break;
                case ViewDirection.Back:
                    OpenGL.glRotatef(180, 0, 1, 0);
                    break;
                case ViewDirection.Front:
                    break;
                default:
                    OpenGL.glRotatef(30, 1, 0, 0);
                    OpenGL.glRotatef(direction == ViewDirection.LeftFront ? 45 : direction == ViewDirection.RightFront ? -45 : direction == ViewDirection.LeftBack ? 135 : -135, 0, 1, 0);
                    break;
            }
        }
    }
}
