/*
 * Draws a loading plan with immediate-mode OpenGL through CsGL, GLU and GLUT: the container,
 * vehicle or pallet holding the cargo, each load block as a grid of identical pieces, outlines,
 * centre-of-gravity markers, dimension annotations and screen-space text. DrawPackedUnit is the
 * entry path: it draws the holder, adds the gravity markers outside Normal view, then passes each
 * visible block to DrawLoadBlock. DrawLoadBlock picks a nested pallet, a body and an outline
 * according to the view mode and the static CurrentRenderTarget. Pieces of a block sit at XPos + i
 * × (PackedUnitX + XInterstice), likewise on Y and Z, and most drawing steps bracket their
 * transforms in glPushMatrix/glPopMatrix. The static BlockTextureIds array is shared: each
 * textured block deletes the previous set and builds its own, and text is rasterised with GDI+ and
 * copied with glDrawPixels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using CsGL.OpenGL;
using System.Diagnostics.CodeAnalysis;
using LoadMaster.Localization;

using LoadMaster.Graphic;
using Graphics = System.Drawing.Graphics;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Bitmap = System.Drawing.Bitmap;
using System.Drawing;

namespace LoadRendering
{
    /// <summary>
    /// OpenGL图像绘制(非托管DLL调用)
    /// </summary>
    internal static class LoadRenderer
    {

        #region 积载块绘制

        /// <summary>当前绘制目标</summary>
        public static RenderTarget CurrentRenderTarget = RenderTarget.Screen;

        /// <summary>积载块纹理</summary>
        public static uint[] BlockTextureIds = null;

        /// <summary>
        /// 为给定的多个积载块绘制轮廓线.
        /// </summary>
        /// <param name="blocks">多个待绘制的积载块</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawSelectedOutlines(List<LoadBlock> blocks)
        {
            // Every block in the list gets a white outline of width 1 through DrawBlockOutline;
            // unlike DrawLoadBlocks, no VisualList check is made here, so blocks outside the
            // visible set are outlined as well.
            foreach (LoadBlock loadBlock in blocks)
            {
                DrawBlockOutline(loadBlock, LineType.Selected);
            }
        }

        /// <summary>
        /// 绘制给定的装载单元(集装箱、车辆).
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        /// <param name="renderState">选中集合</param>
        /// <param name="viewMode">绘制视图模式</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawPackedUnit(PackedUnit packedUnit, RenderState renderState, ViewMode viewMode)
        {
            //绘制装载单元***************************************************
            //木托盘类型
            if (packedUnit.ContainerType.Type == CategoryOfContainer.FlatPallet)
            {
                //绘制木托盘
                DrawPackedUnitBounds(packedUnit);

                //上移至木托盘面上
                OpenGL.glTranslatef(0, packedUnit.ContainerType.OutY, 0);
            }
            //非木托盘
            else
            {
                //绘制实车
                DrawVehicle(packedUnit);
            }

            //绘制重心相关信息(非渲染模式下)
            if (viewMode != ViewMode.Normal)
            {
                //绘制车体重心
                DrawOriginMarker(packedUnit);

                //绘制积载量重心
                DrawBarycentre(packedUnit);
            }

            //绘制积载块**************************************************
            DrawLoadBlocks(packedUnit.LoadBlocks, renderState, viewMode);
        }

        /// <summary>
        /// 绘制积载块集合
        /// </summary>
        /// <param name="loadBlocks"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawLoadBlocks(IList<LoadBlock> loadBlocks, RenderState renderState, ViewMode viewMode)
        {
            //绘制积载块
            foreach (LoadBlock loadBlock in loadBlocks)
            {
                // Blocks absent from the render state's VisualList are skipped entirely: no body,
                // no outline and no nested unit is drawn for them.
                if (renderState.VisualList.Contains(loadBlock))
                {
                    DrawLoadBlock(loadBlock, viewMode, renderState);
                }
            }
        }

        /// <summary>
        /// 绘制积载块
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawLoadBlock(LoadBlock loadBlock, ViewMode viewMode, RenderState renderState)
        {
            //如果包装单元对应的积载块为套装，则再进行nest包装单元的绘制
            if (loadBlock.NestPackedUnit != null && loadBlock.NestPackedUnit.ContainerType.Type == CategoryOfContainer.FlatPallet && viewMode == ViewMode.Normal)
            {
                // The nested pallet form is used only in Normal view and only when the nested
                // unit's holder is a flat pallet; in any other view mode the same block falls
                // through to the else branch and is treated like an ordinary block.
                DrawNestedBlock(loadBlock);
            }
            //绘制积载块
            else
            {
                // Normal view draws a filled body and then its outline, BarycenterAndWire draws
                // the outline alone, and any other view mode draws nothing for the block.
                if (viewMode == ViewMode.Normal)
                {
                    // On screen the body takes the block colour; in image output only the
                    // ActivateBlock keeps its colour and every other block is white. Selected
                    // blocks, and in image output either when StepView is off or when
                    // ShowNoActiveBlockInformationInReportImage is set, get the detailed form
                    // (textured box or smooth cylinder); all others are drawn piece by piece.
                    DrawLoadBlockBody(loadBlock, renderState);
                }
                if (viewMode == ViewMode.Normal || viewMode == ViewMode.BarycenterAndWire)
                {
                    // The outline is added piece by piece in a darker shade of the block colour,
                    // whether or not a body was drawn before it.
                    DrawBlockOutline(loadBlock, LineType.Normal);
                }
            }
        }

        /// <summary>
        /// 绘制积载块.
        /// </summary>
        /// <param name="loadBlock">待绘制的积载块</param>
        /// <param name="renderState">选中集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawLoadBlockBody(LoadBlock loadBlock, RenderState renderState)
        {
            //---------------------------------------------
            //存储绘制操作状态
            OpenGL.glPushMatrix();
            //---------------------------------------------

            //---------------------------------------------
            //线框模式
            if (CurrentRenderTarget == RenderTarget.Screen ||
                (CurrentRenderTarget == RenderTarget.Image && loadBlock.Equals(renderState.ActivateBlock)))
            {
                //取积载块颜色值
                OpenGL.glColor3ub(Color.FromArgb(loadBlock.GColor).R, Color.FromArgb(loadBlock.GColor).G, Color.FromArgb(loadBlock.GColor).B);
            }
            //报告图像下，非激活积载块（非线框模式）
            else
            {
                //置状态:设置绘制为白色
                OpenGL.glColor3f(1, 1, 1);
            }
            //---------------------------------------------

            //---------------------------------------------高保真积载图
            //判断该积载块是否为被选中的积载块（新画方式）
            if (renderState.SelectedList.Contains(loadBlock) || (CurrentRenderTarget == RenderTarget.Image &&
                                               !OpenglDrawImage.StepView) || (CurrentRenderTarget == RenderTarget.Image &&
                                                                              OpenglDrawImage.ShowNoActiveBlockInformationInReportImage))
            {
                //积载块形状为异型件
                if (loadBlock.GShape == 1)
                {
                    // Shape 1 pieces become filled cylinders with 30 slices and 30 stacks;
                    // DrawCylinderBlock calls DrawCylinderAt with texturing switched off, so no
                    // texture is bound for them.
                    DrawCylinderBlock(BlockTextureIds, loadBlock);
                }
                //积载块形状为长方体
                else
                {
                    // BlockTextureIds still holds the textures built for the previously drawn
                    // textured block; they are deleted before new ones are made, so only one
                    // block's set exists at a time. On the first textured block the field is null
                    // and nothing is deleted.
                    if (BlockTextureIds != null)
                    {
                        //取消纹理使用
                        GL.glDeleteTextures(BlockTextureIds.Length, BlockTextureIds);
                    }
                    // The returned texture names are read by DrawTexturedBox at indices 0, 1 and
                    // 2, and are kept in the static field so that the next textured block can
                    // delete them.
                    BlockTextureIds = LoadMaster.Texturing.LoadBlockTextures.BuildBlockTextures(loadBlock, renderState);
                    // DrawTexturedBox translates the matrix without pushing it; the
                    // glPushMatrix/glPopMatrix pair enclosing this whole method is what removes
                    // that translation afterwards.
                    DrawTexturedBox(BlockTextureIds, loadBlock);
                }
            }
            //---------------------------------------------原始积载图
            else
            {
                // The plain branch draws each piece on its own. Here the test is GShape == 0 for a
                // box, so a shape value other than 0 or 1 becomes a cylinder in this branch, while
                // the detailed branch above draws it as a textured box.
                float posX = 0;
                float posY = 0;
                float posZ = 0;
                //取原始积载位置
                for (int i = 0; i < loadBlock.XNum; i++) //沿着本积载块的长向堆放
                {
                    // Worked example: XPos 1.0, PackedUnitX 0.4, XInterstice 0.05 and i = 2 give
                    // 1.0 + 2 × 0.45 = 1.9; the same pitch formula is used on Y and Z and in every
                    // grid loop of this class.
                    posX = loadBlock.XPos + i * (loadBlock.PackedUnitX + loadBlock.XInterstice); //零件的XPos值
                    for (int j = 0; j < loadBlock.YNum; j++) //沿着本积载块的宽向堆放
                    {
                        posY = loadBlock.YPos + j * (loadBlock.PackedUnitY + loadBlock.YInterstice); //零件的YPos值
                        for (int k = 0; k < loadBlock.ZNum; k++) //沿着本积载块的高向堆放
                        {
                            posZ = loadBlock.ZPos + k * (loadBlock.PackedUnitZ + loadBlock.ZInterstice); //零件的ZPos值
                            //积载块形状为长方体
                            if (loadBlock.GShape == 0)
                            {
                                DrawCuboid(posX, posY, posZ, loadBlock.PackedUnitX, loadBlock.PackedUnitY, loadBlock.PackedUnitZ);
                            }
                            //积载块形状为异型件
                            else
                            {
                                // Cylinders in this plain form use 10 stacks instead of the 30
                                // used by DrawCylinderBlock, giving a coarser side surface.
                                DrawCylinderAt(posX, posY, posZ, loadBlock.GLength, loadBlock.GHeight, loadBlock.LocType, GLU.GLU_FILL, 30, 10, false);
                            }
                        }
                    }
                }
            }
            //---------------------------------------------

            //---------------------------------------------
            //完成积载块绘制，恢复绘制操作状态
            OpenGL.glPopMatrix();
            //---------------------------------------------
        }

        /// <summary>
        /// Walks the XNum × YNum × ZNum grid of a shape-1 block and draws one filled cylinder per
        /// piece through DrawCylinderAt, which places each cylinder by the corner of its bounding
        /// box; if any count is zero or negative no piece is drawn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawCylinderBlock(uint[] textureIds, LoadBlock loadBlock)
        {
            float posX;
            float posY;
            float posZ;
            for (int i = 0; i < loadBlock.XNum; i++)
            {
                posX = loadBlock.XPos + i * (loadBlock.PackedUnitX + loadBlock.XInterstice);
                for (int j = 0; j < loadBlock.YNum; j++)
                {
                    posY = (loadBlock.YPos + j * (loadBlock.PackedUnitY + loadBlock.YInterstice));
                    for (int k = 0; k < loadBlock.ZNum; k++)
                    {
                        posZ = (loadBlock.ZPos + k * (loadBlock.PackedUnitZ + loadBlock.ZInterstice));
                        DrawCylinderAt(posX, posY, posZ, loadBlock.GLength, loadBlock.GHeight, loadBlock.LocType, GLU.GLU_FILL, 30, 30, false);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制长方体.
        /// </summary>
        /// <param name="posX">积载块长向坐标</param>
        /// <param name="posY">积载块宽向坐标</param>
        /// <param name="posZ">积载块高向坐标</param>
        /// <param name="length">零件长</param>
        /// <param name="width">零件宽</param>
        /// <param name="height">零件高</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawCuboid(float posX, float posY, float posZ, float length, float width, float height)
        {
            // The push/pop pair keeps the translate and scale local to this piece, so the next
            // piece starts again from the block's frame.
            OpenGL.glPushMatrix();

            //平移
            OpenGL.glTranslatef(posX, posY, posZ);
            OpenGL.glScalef(length, width, height);
            // The 0.5 shift comes after glScalef, so it is measured in scaled units: the GLUT cube
            // centred on the origin then spans posX to posX + length, posY to posY + width and
            // posZ to posZ + height.
            OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
            GLUT.glutSolidCube(1.0);

            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 绘制当积载块对应包装单元类型为NestPackedUnit时的套装图形. 
        /// </summary>
        /// <param name="loadBlock"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawNestedBlock(LoadBlock loadBlock)
        {
            //沿着积载块的长宽高向循环绘制包装单元
            for (int i = 0; i < loadBlock.XNum; i++) //循环绘制积载块中包装单元的长向
            {
                //获取积载块和包装单元的长向坐标
                float x = loadBlock.XPos + (i) * (loadBlock.PackedUnitX + loadBlock.XInterstice);

                for (int j = 0; j < loadBlock.YNum; j++) //循环绘制积载块中包装单元的宽向
                {
                    //获取积载块和包装单元的宽向坐标
                    float y = loadBlock.YPos + (j) * (loadBlock.PackedUnitY + loadBlock.YInterstice);

                    for (int k = 0; k < loadBlock.ZNum; k++) //循环绘制积载块中包装单元的高向
                    {
                        //获取积载块和包装单元的高向坐标
                        float z = loadBlock.ZPos + (k) * (loadBlock.PackedUnitZ + loadBlock.ZInterstice);

                        // Each piece of a nested block is a complete pallet unit with its own
                        // holder and load blocks, so the grid here drives one recursive
                        // DrawPackedUnit call per piece.
                        DrawNestedUnit(loadBlock, x, y, z);    //绘制套装
                    }
                }
            }
        }

        /// <summary>
        /// Draws one nested pallet unit at a piece position: it moves to the piece corner, rotates
        /// the unit by the block's LocType, shifts it back to the positive side and recurses into
        /// DrawPackedUnit with a new RenderState for the nested unit in Normal view. If the nested
        /// unit's blocks carry nested units themselves, the recursion goes deeper, each level
        /// inside its own push/pop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawNestedUnit(LoadBlock loadBlock, float posX, float posY, float posZ)
        {
            //取积载块的Nest包装单元
            PackedUnit nestPackedUnit = loadBlock.NestPackedUnit;

            //***********************************************
            OpenGL.glPushMatrix(); //保存当前状态（该状态保存点由PushMatrix）
            OpenGL.glTranslatef(posX, posY, posZ); //移动至Nest包装单元的应该放置的长宽高向原始坐标处

            //对该包装单元进行旋转处理，使其放在正确位置
            switch (loadBlock.LocType)
            {
                //平躺横放（x轴方向）
                case 1:
                    // A 90° turn about Y maps local +X onto world −Z; the translate that follows
                    // works in the rotated frame, shifting the unit by OutX along local X so it
                    // spans 0..OutX on world Z instead of −OutX..0.
                    OpenGL.glRotatef(90, 0.0f, 1.0f, 0.0f);
                    OpenGL.glTranslatef(-nestPackedUnit.OutX, 0, 0);
                    break;
                //平躺顺放（y轴方向）
                case 2:
                    // −90° about Z maps local +X onto world −Y, so shifting by the holder's OutX
                    // along local X brings the unit back to 0..OutX on world Y.
                    OpenGL.glRotatef(-90, 0.0f, 0.0f, 1.0f);
                    OpenGL.glTranslatef(-nestPackedUnit.ContainerType.OutX, 0, 0);
                    break;
                //侧立横放
                case 3:
                    // Two rotations are composed; the one written last acts first on the unit's
                    // own coordinates, and the translate then moves the rotated unit by the
                    // holder's OutX and the unit's OutY along its own X and Y axes.
                    OpenGL.glRotatef(-90, 0.0f, 0.0f, 1.0f);
                    OpenGL.glRotatef(-90, 1.0f, 0.0f, 0.0f);
                    OpenGL.glTranslatef(-nestPackedUnit.ContainerType.OutX, -nestPackedUnit.OutY, 0);
                    break;
                //侧立顺放
                case 4:
                    // −90° about X maps local +Y onto world −Z, and the shift by OutY along local
                    // Y brings the unit back to 0..OutY on world Z.
                    OpenGL.glRotatef(-90, 1.0f, 0.0f, 0.0f);
                    OpenGL.glTranslatef(0, -nestPackedUnit.OutY, 0);
                    break;
                //竖放
                case 5:
                    OpenGL.glRotatef(-90, 1.0f, 0.0f, 0.0f);
                    OpenGL.glRotatef(-90, 0.0f, 0.0f, 1.0f);
                    break;
                // LocType 0 and every value not listed leave the nested unit in its own
                // orientation, with its corner at the piece position.
                case 0:
                default:
                    break;
            }

            //绘制套装（套装图形由Nest包装单元的容器类型决定 木托盘）
            DrawPackedUnit(nestPackedUnit, new RenderState(nestPackedUnit), ViewMode.Normal);
            // This pop restores the piece-level matrix and also discards the translation onto the
            // pallet surface that DrawPackedUnit applies to the nested unit without a push of its
            // own.
            OpenGL.glPopMatrix(); //恢复到调用PushMatrix处的状态
            //***********************************************
        }

        /// <summary>
        /// 绘制积载块轮廓线.
        /// </summary>
        /// <param name="loadBlock">待绘制的积载块</param>
        /// <param name="lineType">待绘制的轮廓线类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawBlockOutline(LoadBlock loadBlock, LineType lineType)
        {
            //紧密排列线的长、宽高值
            float posX = 0;
            float posY = 0;
            float posZ = 0;
            //绘制线宽
            OpenGL.glLineWidth(0.5f);
            //选择颜色
            switch (lineType)
            {
                // Normal outlines halve each channel of the block colour, e.g. red 200, green 120,
                // blue 30 becomes 100, 60, 15, so the edges read as a darker shade of the body.
                case LineType.Normal:
                    Color thLocal = Color.FromArgb(loadBlock.GColor);
                    OpenGL.glColor3ub((byte)(thLocal.R / 2), (byte)(thLocal.G / 2), (byte)(thLocal.B / 2));
                    OpenGL.glLineWidth(0.5f);
                    break;
                // Selected outlines are white and twice as thick as normal ones.
                case LineType.Selected:
                    OpenGL.glColor3f(1, 1, 1);
                    OpenGL.glLineWidth(1f);
                    break;
                // Blocks outside the container are outlined in red at width 2. A LineType not
                // listed here keeps width 0.5 and whatever colour is current.
                case LineType.OutOfContainer:
                    OpenGL.glColor3ub(Color.Red.R, Color.Red.G, Color.Red.B);
                    OpenGL.glLineWidth(2f);
                    break;
            }
            //逐件绘制线框
            for (int i = 0; i < loadBlock.XNum; i++) //沿着本积载块的长向堆放
            {
                posX = loadBlock.XPos + i * (loadBlock.PackedUnitX + loadBlock.XInterstice); //零件的XPos值
                for (int j = 0; j < loadBlock.YNum; j++) //沿着本积载块的宽向堆放
                {
                    posY = loadBlock.YPos + j * (loadBlock.PackedUnitY + loadBlock.YInterstice); //零件的YPos值
                    for (int k = 0; k < loadBlock.ZNum; k++) //沿着本积载块的高向堆放
                    {
                        posZ = loadBlock.ZPos + k * (loadBlock.PackedUnitZ + loadBlock.ZInterstice); //零件的ZPos值
                        //积载块形状为异型件
                        if (loadBlock.GShape == 1)
                        {
                            // Cylinder outlines use GLU_LINE with one stack; DrawCylinder emits
                            // the side surface only for GLU_FILL, so only the two end caps appear,
                            // drawn as lines.
                            DrawCylinderAt(posX, posY, posZ, loadBlock.GLength, loadBlock.GHeight, loadBlock.LocType, GLU.GLU_LINE, 30, 1, false);
                        }
                        //积载块形状为长方体
                        else
                        {
                            DrawWireCuboid(loadBlock, posX, posY, posZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws one piece's edges as a GLUT wire cube built like DrawCuboid but 0.002 larger on
        /// each axis. Because the 0.5 shift follows the scaling, the wire box starts at the piece
        /// corner and reaches 0.002 beyond the far faces: a 0.4 piece at 1.9 gives edges from 1.9
        /// to 2.302.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawWireCuboid(LoadBlock loadBlock, float posX, float posY, float posZ)
        {
            OpenGL.glPushMatrix();
            OpenGL.glTranslatef(posX, posY, posZ);
            OpenGL.glScalef(loadBlock.PackedUnitX + 0.002f, loadBlock.PackedUnitY + 0.002f, loadBlock.PackedUnitZ + 0.002f);
            OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
            GLUT.glutWireCube(1.0);
            OpenGL.glPopMatrix();
        }
        #endregion

        #region 实车绘制
        /// <summary>
        /// 绘制实车.
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawVehicle(PackedUnit packedUnit)
        {
            OpenGL.glPushMatrix();
            // The body reuses a prebuilt display list scaled by the inner dimensions instead of
            // issuing cube geometry each frame; the scale stays inside this push/pop.
            OpenGL.glScalef(packedUnit.ContainerType.InnerX, packedUnit.ContainerType.InnerY, packedUnit.ContainerType.InnerZ);
            OpenGL.glCallList(OpenGLShapes.CubeDisplayLists.SolidCubeList);
            OpenGL.glPopMatrix();

            //绘制尺寸标注

            OpenGL.glPushMatrix();
            // DrawContainerDimensions works in a frame centred on the holder, so the origin is
            // first moved to the middle of the inner space. It receives InnerZ as length, InnerX
            // as width and InnerY as height, so its tick scale runs along Z.
            OpenGL.glTranslatef(packedUnit.ContainerType.InnerX / 2, packedUnit.ContainerType.InnerY / 2, packedUnit.ContainerType.InnerZ / 2);
            DrawContainerDimensions(packedUnit.ContainerType.InnerZ, packedUnit.ContainerType.InnerX, packedUnit.ContainerType.InnerY, new string[] { packedUnit.ContainerType.DisplayInnerZ.ToString(), packedUnit.ContainerType.DisplayInnerX.ToString(), packedUnit.ContainerType.DisplayInnerY.ToString() });
            OpenGL.glPopMatrix();

            //绘制集装架
            if (packedUnit.ContainerType.Type == CategoryOfContainer.Flatform)
            {
                // Only Flatform holders get the green base, placed at the corner origin with
                // InnerX along X, HathpaceHeight along Y and HathpaceLength along Z.
                DrawPlatformBase(new float[] { 0, 0, 0 }, packedUnit.ContainerType.InnerX, packedUnit.ContainerType.HathpaceHeight, packedUnit.ContainerType.HathpaceLength);
            }

            //绘制集装箱的转角（带有转角属性）
            DrawPackedUnitCorners(packedUnit);
        }

        /// <summary>
        /// 绘制作为集装架底座的长方体（绿色）.
        /// </summary>
        /// <param name="pose">长方体的积载位置，主要用于集装架的绘制，集装箱、车辆的摆放位置为原点(0,0,0)</param>
        /// <param name="length">X</param>
        /// <param name="width">Y</param>
        /// <param name="height">Z</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawPlatformBase(float[] pose, float length, float width, float height)
        {
            // Builds a box whose corner is at pose from the centred GLUT cube, scaled first and
            // then shifted by 0.5 in scaled units. The green colour it sets is not part of the
            // matrix stack and stays current after return.
            OpenGL.glPushMatrix();
            OpenGL.glTranslatef(pose[0], pose[1], pose[2]);
            OpenGL.glScalef(length, width, height);
            OpenGL.glColor3f(0.2f, 0.8f, 0.2f);
            OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
            GLUT.glutSolidCube(1.0);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 绘制容器尺寸标注
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static void DrawContainerDimensions(float length, float width, float height, string[] labels)
        {
            // All dimension lines and labels are black. The length scale runs along Z beside the
            // floor edge, 0.3 outside the +X face, with ticks reaching out to 0.5.
            OpenGL.glColor3ub(0, 0, 0);

            //绘制尺寸线
            //(长度从距离集装箱底部0.3向外挪)
            DrawLine(new float[3] { 0.5f * width + 0.3f, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.3f, -0.5f * height, 0.5f * length });
            //(长度刻度)
            for (int i = 0; i < (int)length; i++)
            {
                // One tick and one label per whole unit from 0 to (int)length − 1, each at its
                // distance from the front end; a length of 12.7 gives ticks at 0 through 11.
                DrawLine(new float[3] { 0.5f * width + 0.3f, -0.5f * height, (-0.5f * length) + i }, new float[3] { 0.5f * width + 0.5f, -0.5f * height, (-0.5f * length) + i });
                DrawLabel(new float[3] { width / 2 + 1, -height / 2, -length / 2 + i }, SmartUnit.Instance.GetSizeWithFitAccuacy(i).ToString(), 9);
            }

            //最后一段的显示
            if (length - (int)length > 0.5)
            {
                // A tick at the last whole unit is added only when the remainder exceeds 0.5: 12.7
                // adds a tick labelled 12, while 12.2 does not, so its last two labels are 11 and
                // 12.2.
                DrawLine(new float[3] { 0.5f * width + 0.3f, -0.5f * height, (-0.5f * length) + (int)length }, new float[3] { 0.5f * width + 0.5f, -0.5f * height, (-length / 2) + (int)length });
                DrawLabel(new float[3] { width / 2 + 1, -height / 2, (-0.5f * length) + (int)length }, SmartUnit.Instance.GetSizeWithFitAccuacy((int)length).ToString(), 9);
            }
            // The end tick is always drawn and labelled with the exact length rather than a whole
            // number.
            DrawLine(new float[3] { 0.5f * width + 0.3f, -0.5f * height, 0.5f * length }, new float[3] { 0.5f * width + 0.5f, -0.5f * height, 0.5f * length });
            DrawLabel(new float[3] { width / 2 + 1, -height / 2, length / 2 }, SmartUnit.Instance.GetSizeWithFitAccuacy(length).ToString(), 9);
            //(宽度从距离集装箱尾部0.3向外挪)
            DrawLine(new float[3] { -0.5f * width, -0.5f * height, 0.5f * length + 0.3f }, new float[3] { -0.5f * width, -0.5f * height, 0.5f * length + 0.5f });
            // Width dimension: extension lines at both X edges run from 0.3 to 0.5 beyond the rear
            // face, and the dimension line joins them at 0.4.
            DrawLine(new float[3] { 0.5f * width, -0.5f * height, 0.5f * length + 0.3f }, new float[3] { 0.5f * width, -0.5f * height, 0.5f * length + 0.5f });
            DrawLine(new float[3] { -0.5f * width, -0.5f * height, 0.5f * length + 0.4f }, new float[3] { 0.5f * width, -0.5f * height, 0.5f * length + 0.4f });

            //(绘制其他方向箭头线)
            DrawLine(new float[3] { 0.5f * width, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.3f, -0.5f * height, -0.5f * length });
            // Height dimension: extension lines leave the bottom and top front edges for 0.3 along
            // X, and the vertical dimension line runs 0.2 outside the +X face.
            DrawLine(new float[3] { 0.5f * width, 0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.3f, 0.5f * height, -0.5f * length });
            DrawLine(new float[3] { 0.5f * width + 0.2f, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.2f, 0.5f * height, -0.5f * length });

            // labels[1] is centred behind the rear face next to the width line and labels[2] sits
            // at mid-height beside the height line; the length is shown by the tick values.
            DrawLabel(new float[3] { 0, -height / 2, length / 2 + 1 }, labels[1], 9);
            DrawLabel(new float[3] { width / 2 + 0.2f, 0, -length / 2 }, labels[2], 9);
        }

        /// <summary>
        /// 绘制集装箱/车辆
        /// </summary>
        /// <param name="containerType">集装箱类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawContainerType(ContainerType containerType)
        {
            OpenGL.glPushMatrix();
            // Unlike DrawVehicle, this draws the holder centred on the origin: the GLUT cube is
            // scaled to the inner size with no 0.5 shift.
            OpenGL.glScalef(containerType.InnerX, containerType.InnerY, containerType.InnerZ);
            //木托盘类型
            if (containerType.Type == CategoryOfContainer.FlatPallet)
            {
                //设置绘制颜色
                OpenGL.glColor3f(0.1f, 0.4f, 0.1f);
            }
            else
            {
                //设置绘制颜色
                OpenGL.glColor3f(0.4f, 0.4f, 1);
                //面剔除
                OpenGL.glFrontFace(GL.GL_CW);
            }

            //绘制立体
            GLUT.glutSolidCube(1.0);

            //恢复到原始状态（非木托盘）
            if (containerType.Type != CategoryOfContainer.FlatPallet)
            {
                // Winding returns to counter-clockwise, the OpenGL default, right after the cube;
                // while the cube was drawn, clockwise winding made its inward-facing sides count
                // as front faces, which matters when back-face culling is enabled.
                OpenGL.glFrontFace(GL.GL_CCW);
            }
            OpenGL.glPopMatrix();

            //绘制集装箱的转角（带有转角属性）
            if (containerType.Type == CategoryOfContainer.Container)
            {
                OpenGL.glPushMatrix();
                // Corners and base are drawn in a corner-origin frame, so the centred origin is
                // moved back by half the inner size before calling them.
                OpenGL.glTranslatef(-containerType.InnerX / 2, -containerType.InnerY / 2, -containerType.InnerZ / 2);
                DrawContainerCorners(containerType);
                OpenGL.glPopMatrix();
            }

            //绘制集装架
            if (containerType.Type == CategoryOfContainer.Flatform)
            {
                OpenGL.glPushMatrix();
                OpenGL.glTranslatef(-containerType.InnerX / 2, -containerType.InnerY / 2, -containerType.InnerZ / 2);
                DrawPlatformBase(new float[3] { 0, 0, 0 }, containerType.InnerX, containerType.HathpaceHeight, containerType.HathpaceLength);
                OpenGL.glPopMatrix();
            }
        }

        /// <summary>
        /// 绘制集装箱或者车辆占位符cube.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawUnitCube()
        {
            // Six quads of a cube spanning 0..1 on every axis, each face preceded by its outward
            // normal for lighting; scaling it by a holder's size gives a box with its corner at
            // the origin.
            OpenGL.glBegin(GL.GL_QUADS);

            OpenGL.glNormal3f(0.0f, 0.0f, 1.0f);

            OpenGL.glVertex3f(0, 1, 1);
            OpenGL.glVertex3f(1, 1, 1);
            OpenGL.glVertex3f(1, 0, 1);
            OpenGL.glVertex3f(0, 0, 1);

            OpenGL.glNormal3f(1.0f, 0.0f, 0.0f);

            OpenGL.glVertex3f(1, 1, 1);
            OpenGL.glVertex3f(1, 1, 0);
            OpenGL.glVertex3f(1, 0, 0);
            OpenGL.glVertex3f(1, 0, 1);

            OpenGL.glNormal3f(0.0f, 1.0f, 0.0f);

            OpenGL.glVertex3f(0, 1, 0);
            OpenGL.glVertex3f(1, 1, 0);
            OpenGL.glVertex3f(1, 1, 1);
            OpenGL.glVertex3f(0, 1, 1);

            OpenGL.glNormal3f(0.0f, -1.0f, 0.0f);

            OpenGL.glVertex3f(0, 0, 1);
            OpenGL.glVertex3f(1, 0, 1);
            OpenGL.glVertex3f(1, 0, 0);
            OpenGL.glVertex3f(0, 0, 0);

            OpenGL.glNormal3f(0.0f, 0.0f, -1.0f);

            OpenGL.glVertex3f(1, 1, 0);
            OpenGL.glVertex3f(0, 1, 0);
            OpenGL.glVertex3f(0, 0, 0);
            OpenGL.glVertex3f(1, 0, 0);

            OpenGL.glNormal3f(-1.0f, 0.0f, 0.0f);

            OpenGL.glVertex3f(0, 1, 0);
            OpenGL.glVertex3f(0, 1, 1);
            OpenGL.glVertex3f(0, 0, 1);
            OpenGL.glVertex3f(0, 0, 0);

            OpenGL.glEnd();
        }

        /// <summary>
        /// 绘制集装箱的转角
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawPackedUnitCorners(PackedUnit packedUnit)
        {
            // Corners are drawn only when all three corner sizes are non-zero. Two black blocks
            // are placed at Y = InnerY − CornerY and Z = 0, one at X = 0 and one at X = InnerX −
            // CornerX; InnerX 2.4 and CornerX 0.2 put the second at X 2.2.
            if (packedUnit.ContainerType.CornerX != 0 && packedUnit.ContainerType.CornerY != 0 &&
                packedUnit.ContainerType.CornerZ != 0)
            {
                //左上转角的原始坐标X,Y,Z
                float x1 = 0;
                float z1 = packedUnit.ContainerType.InnerY - packedUnit.ContainerType.CornerY;
                float qx1 = 0;
                //绘制左上转角
                OpenGL.glPushMatrix();
                // z1 is passed as the second translate argument, so it offsets the corner along Y.
                OpenGL.glTranslatef(x1, z1, qx1);
                OpenGL.glScalef(packedUnit.ContainerType.CornerX, packedUnit.ContainerType.CornerY, packedUnit.ContainerType.CornerZ);
                OpenGL.glCallList(OpenGLShapes.CubeDisplayLists.BlackCubeList);
                OpenGL.glPopMatrix();

                //右上转角的原始坐标X,Y,Z
                float x2 = packedUnit.ContainerType.InnerX - packedUnit.ContainerType.CornerX;
                float y2 = packedUnit.ContainerType.InnerY - packedUnit.ContainerType.CornerY;
                float qx2 = 0;
                //绘制右上转角
                OpenGL.glPushMatrix();
                OpenGL.glTranslatef(x2, y2, qx2);
                OpenGL.glScalef(packedUnit.ContainerType.CornerX, packedUnit.ContainerType.CornerY, packedUnit.ContainerType.CornerZ);
                OpenGL.glCallList(OpenGLShapes.CubeDisplayLists.BlackCubeList);
                OpenGL.glPopMatrix();
            }
        }

        /// <summary>
        /// 绘制集装箱的转角
        /// </summary>
        /// <param name="containerType">集装箱类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawContainerCorners(ContainerType containerType)
        {
            // Same placement and zero-size rule as DrawPackedUnitCorners, reading the sizes from a
            // ContainerType; DrawContainerType calls it after moving to the corner-origin frame.
            if (containerType.CornerX != 0 && containerType.CornerY != 0 && containerType.CornerZ != 0)
            {
                //左上转角的原始坐标X,Y,Z
                float x1 = 0;
                float z1 = containerType.InnerY - containerType.CornerY;
                float qx1 = 0;
                //绘制左上转角
                OpenGL.glPushMatrix();
                OpenGL.glTranslatef(x1, z1, qx1);
                OpenGL.glScalef(containerType.CornerX, containerType.CornerY, containerType.CornerZ);
                OpenGL.glCallList(OpenGLShapes.CubeDisplayLists.BlackCubeList);
                OpenGL.glPopMatrix();

                //右上转角的原始坐标X,Y,Z
                float x2 = containerType.InnerX - containerType.CornerX;
                float y2 = containerType.InnerY - containerType.CornerY;
                float qx2 = 0;
                //绘制右上转角
                OpenGL.glPushMatrix();
                OpenGL.glTranslatef(x2, y2, qx2);
                OpenGL.glScalef(containerType.CornerX, containerType.CornerY, containerType.CornerZ);
                OpenGL.glCallList(OpenGLShapes.CubeDisplayLists.BlackCubeList);
                OpenGL.glPopMatrix();
            }
        }
        #endregion

        #region Other
        /// <summary>
        /// 绘制木托盘(nest)
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawPackedUnitBounds(PackedUnit packedUnit)
        {
            float posX = 0;
            float posZ = 0;
            float posY = 0;
            OpenGL.glPushMatrix();
            OpenGL.glTranslatef(posX, posY, posZ);
            // The pallet is drawn from its outer size with its corner at the origin; the wire and
            // solid cubes share one transform, giving grey edges on a dark green body.
            OpenGL.glScalef(packedUnit.ContainerType.OutX, packedUnit.ContainerType.OutY, packedUnit.ContainerType.OutZ);
            OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
            OpenGL.glColor3f(0.6f, 0.6f, 0.6f);
            GLUT.glutWireCube(1.0);
            OpenGL.glColor3f(0.1f, 0.2f, 0.1f);
            GLUT.glutSolidCube(1.0);
            OpenGL.glPopMatrix();
        }


        /// <summary>
        /// 绘制车辆重心
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawOriginMarker(PackedUnit packedUnit)
        {
            // The marker sits at the centre of the unit's outer box, half of OutX, OutY and OutZ,
            // as a green sphere of radius 0.1.
            float packedLength = packedUnit.OutX / 2;
            float packedHeight = packedUnit.OutY / 2;
            float packedWidth = packedUnit.OutZ / 2;
            //绘制车辆重心
            OpenGL.glPushMatrix();
            OpenGL.glTranslatef(packedLength, packedHeight, packedWidth);
            OpenGL.glColor3f(0, 0.6f, 0); //设置球绘制为绿色
            GLUT.glutSolidSphere(0.1f, 50, 50);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 绘制积载量重心.
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawBarycentre(PackedUnit packedUnit)
        {
            float transX;
            float transZ;
            float transH;
            //计算重心
            CalculateBarycentre(packedUnit, out transX, out transZ, out transH);
            //绘制重心
            OpenGL.glPushMatrix();
            // CalculateBarycentre returns X, Y and Z in that order, so transZ and transH here hold
            // the Y and Z coordinates of the load's centre.
            OpenGL.glTranslatef(transX, transZ, transH);
            OpenGL.glColor3f(1, 0.0f, 0.0f); //设置积载重心的绘制为红色
            GLUT.glutSolidSphere(0.1f, 50, 50);
            OpenGL.glPopMatrix();
            //绘制重心轴线
            OpenGL.glLineWidth(2.0f);
            // Three coloured axis lines pass through the centre, each as long as the matching
            // inner dimension: blue along Z, red along Y and yellow along X. The line width of 2
            // set above remains in effect after this method returns.
            OpenGL.glBegin(GL.GL_LINES);
            //绘制重心高向轴线
            OpenGL.glColor3f(0, 0, 1);
            OpenGL.glVertex3f(transX, transZ, transH - packedUnit.ContainerType.InnerZ / 2);
            OpenGL.glVertex3f(transX, transZ, transH + packedUnit.ContainerType.InnerZ / 2);
            //绘制重心宽向轴线
            OpenGL.glColor3f(1, 0, 0);
            OpenGL.glVertex3f(transX, transZ - packedUnit.ContainerType.InnerY / 2, transH);
            OpenGL.glVertex3f(transX, transZ + packedUnit.ContainerType.InnerY / 2, transH);
            //绘制重心长向轴线
            OpenGL.glColor3f(1, 1, 0);
            OpenGL.glVertex3f(transX - packedUnit.ContainerType.InnerX / 2, transZ, transH);
            OpenGL.glVertex3f(transX + packedUnit.ContainerType.InnerX / 2, transZ, transH);
            OpenGL.glEnd();
        }

        /// <summary>
        /// 计算积载重心
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        /// <param name="transXOut">横坐标</param>
        /// <param name="transZOut">纵坐标</param>
        /// <param name="transHOut">高度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CalculateBarycentre(PackedUnit packedUnit, out float transXOut, out float transZOut, out float transHOut)
        {
            float totalWeight = 0;
            float sumZ = 0;
            float sumH = 0;
            float sumX = 0;
            float qx = 0;
            float qz = 0;
            float qh = 0;
            // Weighted mean of block centres. Each centre adds unit size × count / 2 to the block
            // corner, so interstices are not counted: XPos 1, PackedUnitX 0.4 and XNum 3 give qx =
            // 1.6.
            for (int i = 0; i < packedUnit.LoadBlocks.Count; i++)
            {
                LoadBlock loadBlock = packedUnit.LoadBlocks[i];
                qx = loadBlock.XPos + loadBlock.PackedUnitX * loadBlock.XNum / 2;
                qz = loadBlock.YPos + loadBlock.PackedUnitY * loadBlock.YNum / 2;
                qh = loadBlock.ZPos + loadBlock.PackedUnitZ * loadBlock.ZNum / 2;
                sumX += loadBlock.Weight * qx;
                sumZ += loadBlock.Weight * qz;
                sumH += loadBlock.Weight * qh;
                totalWeight += loadBlock.Weight;
            }
            // Example: weight 10 at x 1 and weight 30 at x 3 give (10 + 90) / 40 = 2.5. With no
            // blocks or a total weight of 0, the float divisions yield NaN or infinity rather than
            // throwing.
            transXOut = sumX / totalWeight;
            transZOut = sumZ / totalWeight;
            transHOut = sumH / totalWeight;
        }
        #endregion

        #region 积载图辅助线绘制

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetRenderInfo(RenderInforDict renderInfo, int loadBlockId)
        {
        }

        /// <summary>
        /// 获取积载块的八个顶点坐标
        /// </summary>
        /// <param name="length">积载块长度</param>
        /// <param name="width">积载块宽度</param>
        /// <param name="height">积载块高度</param>
        /// <returns>积载块的八个顶点坐标</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<float[]> GetBoxVertices(float length, float width, float height)
        {
            // Width gives the X half, height the Y half and length the Z half; DrawTexturedBox
            // passes ZSize, XSize, YSize, so the halves are XSize/2, YSize/2 and ZSize/2. Indices
            // 0–3 form the +Z face and 4–7 the −Z face, each in the order (−x,+y), (+x,+y),
            // (+x,−y), (−x,−y), centred on the origin.
            float halfX = width / 2;
            float halfY = height / 2;
            float halfZ = length / 2;
            List<float[]> registerDict = new List<float[]>();
            registerDict.Add(new float[3] { -halfX, halfY, halfZ });
            registerDict.Add(new float[3] { halfX, halfY, halfZ });
            registerDict.Add(new float[3] { halfX, -halfY, halfZ });
            registerDict.Add(new float[3] { -halfX, -halfY, halfZ });
            registerDict.Add(new float[3] { -halfX, halfY, -halfZ });
            registerDict.Add(new float[3] { halfX, halfY, -halfZ });
            registerDict.Add(new float[3] { halfX, -halfY, -halfZ });
            registerDict.Add(new float[3] { -halfX, -halfY, -halfZ });
            return registerDict;
        }

        /// <summary>
        /// 绘制左右前后上下6个贴图.
        /// </summary>
        /// <param name="textureIds">纹理</param>
        /// <param name="loadBlock"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawTexturedBox(uint[] textureIds, LoadBlock loadBlock)
        {
            //平移值
            OpenGL.glTranslatef(loadBlock.XPos, loadBlock.YPos, loadBlock.ZPos);
            // The vertices are centred on the origin, so the block is moved to its corner and then
            // by half its size to put the origin at its centre. Neither translate is pushed; the
            // push/pop in DrawLoadBlockBody undoes them.
            OpenGL.glTranslatef(loadBlock.XSize / 2, loadBlock.YSize / 2, loadBlock.ZSize / 2);
            float x = loadBlock.XSize;
            float y = loadBlock.YSize;
            float z = loadBlock.ZSize;
            List<float[]> registerDict = GetBoxVertices(loadBlock.ZSize, loadBlock.XSize, loadBlock.YSize);
            OpenGL.glEnable(GL.GL_TEXTURE_2D);
            // GL_MODULATE multiplies the texture by the current colour, which DrawLoadBlockBody
            // set to the block colour or white; texturing is disabled again at the end so later
            // untextured drawing is unaffected.
            OpenGL.glTexEnvi(GL.GL_TEXTURE_ENV, GL.GL_TEXTURE_ENV_MODE, (int)GL.GL_MODULATE);
            // Texture 0 covers the ±Z faces, texture 1 the ±X faces and texture 2 the ±Y faces.
            OpenGL.glBindTexture(GL.GL_TEXTURE_2D, textureIds[0]);//低版本 0
            // Texture coordinates keep the texture square: one texture unit spans the shorter side
            // of the face and the longer side gets the ratio. For x 2 and y 1 the s range is 0..2;
            // for x 1 and y 2 the else branch runs t from 1 − 2 = −1 up to 1, again two units
            // along the longer Y side.
            if (x > y)
            {
                //贴左侧
                OpenGL.glBegin(GL.GL_QUADS);
                //设置方向向量

                OpenGL.glNormal3f(0.0f, 0.0f, 1.0f);
                //贴图值与顶点坐标对应
                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[0]);

                OpenGL.glTexCoord2f(0, 0f);
                GL.glVertex3fv(registerDict[3]);

                OpenGL.glTexCoord2f(x / y, 0f);
                GL.glVertex3fv(registerDict[2]);

                OpenGL.glTexCoord2f(x / y, 1f);

                GL.glVertex3fv(registerDict[1]);

                // The −Z face uses vertices 5, 6, 7, 4, so its s axis runs from +X towards −X,
                // mirroring the +Z face.
                OpenGL.glNormal3f(0.0f, 0.0f, -1.0f);

                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[5]);

                OpenGL.glTexCoord2f(0, 0f);
                GL.glVertex3fv(registerDict[6]);

                OpenGL.glTexCoord2f(x / y, 0f);
                GL.glVertex3fv(registerDict[7]);

                OpenGL.glTexCoord2f(x / y, 1f);
                GL.glVertex3fv(registerDict[4]);
                OpenGL.glEnd();
            }
            else
            {
                //贴左侧
                OpenGL.glBegin(GL.GL_QUADS);
                //贴右侧
                OpenGL.glNormal3f(0.0f, 0.0f, 1.0f);
                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[0]);

                OpenGL.glTexCoord2f(0, 1 - y / x);
                GL.glVertex3fv(registerDict[3]);

                OpenGL.glTexCoord2f(1, 1 - y / x);
                GL.glVertex3fv(registerDict[2]);

                OpenGL.glTexCoord2f(1, 1f);
                GL.glVertex3fv(registerDict[1]);


                OpenGL.glNormal3f(0.0f, 0.0f, -1.0f);

                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[5]);

                OpenGL.glTexCoord2f(0, 1 - y / x);
                GL.glVertex3fv(registerDict[6]);

                OpenGL.glTexCoord2f(1, 1 - y / x);
                GL.glVertex3fv(registerDict[7]);

                OpenGL.glTexCoord2f(1, 1f);
                GL.glVertex3fv(registerDict[4]);

                OpenGL.glEnd();
            }

            OpenGL.glBindTexture(GL.GL_TEXTURE_2D, textureIds[1]);//低版本：1
            // The X faces follow the same aspect rule, comparing the depth z with the height y.
            if (z > y)
            {
                //贴前侧
                OpenGL.glBegin(GL.GL_QUADS);

                OpenGL.glNormal3f(1.0f, 0.0f, 0.0f);
                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[1]);

                OpenGL.glTexCoord2f(0, 0f);
                GL.glVertex3fv(registerDict[2]);

                OpenGL.glTexCoord2f(z / y, 0f);
                GL.glVertex3fv(registerDict[6]);

                OpenGL.glTexCoord2f(z / y, 1f);
                GL.glVertex3fv(registerDict[5]);

                //贴后侧
                OpenGL.glNormal3f(-1.0f, 0.0f, 0.0f);
                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[4]);

                OpenGL.glTexCoord2f(0, 0f);

                GL.glVertex3fv(registerDict[7]);

                OpenGL.glTexCoord2f(z / y, 0f);
                GL.glVertex3fv(registerDict[3]);

                OpenGL.glTexCoord2f(z / y, 1f);

                GL.glVertex3fv(registerDict[0]);
                OpenGL.glEnd();
            }
            else
            {
                //贴前侧
                OpenGL.glBegin(GL.GL_QUADS);

                OpenGL.glNormal3f(1.0f, 0.0f, 0.0f);

                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[1]);

                OpenGL.glTexCoord2f(0, 1 - y / z);
                GL.glVertex3fv(registerDict[2]);

                OpenGL.glTexCoord2f(1, 1 - y / z);
                GL.glVertex3fv(registerDict[6]);

                OpenGL.glTexCoord2f(1, 1f);
                GL.glVertex3fv(registerDict[5]);


                OpenGL.glNormal3f(-1.0f, 0.0f, 0.0f);

                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[4]);

                OpenGL.glTexCoord2f(0, 1 - y / z);
                GL.glVertex3fv(registerDict[7]);

                OpenGL.glTexCoord2f(1, 1 - y / z);
                GL.glVertex3fv(registerDict[3]);

                OpenGL.glTexCoord2f(1, 1f);
                GL.glVertex3fv(registerDict[0]);
                OpenGL.glEnd();
            }

            OpenGL.glBindTexture(GL.GL_TEXTURE_2D, textureIds[2]);//低版本：2
            // Top and bottom faces compare x with z; when z is not smaller than x the t range
            // becomes z/x instead.
            if (x > z)
            {
                //贴上侧
                OpenGL.glBegin(GL.GL_QUADS);


                OpenGL.glNormal3f(0.0f, 1.0f, 0.0f);
                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[4]);


                OpenGL.glTexCoord2f(0, 0f);
                GL.glVertex3fv(registerDict[0]);


                OpenGL.glTexCoord2f(x / z, 0f);
                GL.glVertex3fv(registerDict[1]);

                OpenGL.glTexCoord2f(x / z, 1f);
                GL.glVertex3fv(registerDict[5]);


                OpenGL.glNormal3f(0.0f, -1.0f, 0.0f);
                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[3]);


                OpenGL.glTexCoord2f(0, 0f);
                GL.glVertex3fv(registerDict[7]);


                OpenGL.glTexCoord2f(x / z, 0f);
                GL.glVertex3fv(registerDict[6]);


                OpenGL.glTexCoord2f(x / z, 1f);
                GL.glVertex3fv(registerDict[2]);
                OpenGL.glEnd();

            }
            else
            {
                //贴上侧


                OpenGL.glBegin(GL.GL_QUADS);

                OpenGL.glNormal3f(0.0f, 1.0f, 0.0f);

                OpenGL.glTexCoord2f(0, 1f);
                GL.glVertex3fv(registerDict[4]);


                OpenGL.glTexCoord2f(0, 1 - z / x);

                GL.glVertex3fv(registerDict[0]);


                OpenGL.glTexCoord2f(1, 1 - z / x);
                GL.glVertex3fv(registerDict[1]);


                OpenGL.glTexCoord2f(1, 1f);
                GL.glVertex3fv(registerDict[5]);


                OpenGL.glNormal3f(0.0f, -1.0f, 0.0f);

                OpenGL.glTexCoord2f(0, 1f);

                GL.glVertex3fv(registerDict[3]);


                OpenGL.glTexCoord2f(0, 1 - z / x);

                GL.glVertex3fv(registerDict[7]);


                OpenGL.glTexCoord2f(1, 1 - z / x);
                GL.glVertex3fv(registerDict[6]);


                OpenGL.glTexCoord2f(1, 1f);
                GL.glVertex3fv(registerDict[2]);
                OpenGL.glEnd();
            }
            //禁用贴图功能
            OpenGL.glDisable(GL.GL_TEXTURE_2D);
        }


        /// <summary>
        /// 绘制指定的一个或多个积载块的带有实心平面四边形的立方体.
        /// </summary>
        /// <param name="loadBlocks">积载块列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawBlocks(List<LoadBlock> loadBlocks)
        {
            // Each block is drawn as one solid box of its full XSize × YSize × ZSize plus its
            // piece-by-piece normal outline, without checking VisualList or the view mode.
            foreach (LoadBlock loadBlock in loadBlocks)
            {
                DrawSolidBlock(loadBlock);
                DrawBlockOutline(loadBlock, LineType.Normal);
            }
        }

        /// <summary>
        /// 绘制实体立方体.
        /// </summary>
        /// <param name="loadBlock">积载块信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawSolidBlock(LoadBlock loadBlock)
        {
            OpenGL.glPushMatrix();
            OpenGL.glTranslatef(loadBlock.XPos, loadBlock.YPos, loadBlock.ZPos);
            // The whole block becomes one box of full block size, not piece size, with its corner
            // at XPos, YPos, ZPos.
            OpenGL.glScalef(loadBlock.XSize, loadBlock.YSize, loadBlock.ZSize);
            Color tempColor = Color.FromArgb(loadBlock.GColor);
            OpenGL.glColor3ub(tempColor.R, tempColor.G, tempColor.B);
            OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);
            GLUT.glutSolidCube(1.0);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 绘制外部积载块
        /// </summary>
        /// <param name="renderState">选择状态集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawOutOfContainerBlocks(RenderState renderState)
        {
            // Only out-of-container blocks that are also in VisualList get the red width-2
            // outline; no body is drawn for them here.
            foreach (LoadBlock loadBlock in renderState.OutOfContainerList)
            {
                if (renderState.VisualList.Contains(loadBlock))
                {
                    DrawBlockOutline(loadBlock, LineType.OutOfContainer);
                }
            }
        }

        /// <summary>
        /// 绘制按长宽高尺寸绘制的长方体.
        /// </summary>
        /// <param name="boxLength">长方体的长</param>
        /// <param name="boxWidth">长方体的宽</param>
        /// <param name="boxHeight">长方体的高</param>
        /// <param name="color">长方体的颜色</param>
        /// <param name="locType">摆放方式</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "UselessBinaryOperation")]
        internal static void DrawDimensionedBox(float boxLength, float boxWidth, float boxHeight, Color color, int locType)
        {
            float length = boxLength;
            float width = boxWidth;
            float height = boxHeight;
            string[] p4 = new string[3];
            // locType 0–5 permutes the box sizes into the Z, X and Y extents drawn below and fills
            // the label slots so that slot 0 names the dimension on Z, slot 1 the one on X and
            // slot 2 the one on Y. Case 1 with boxLength 3 and boxWidth 2 gives a Z extent of 2
            // labelled Width and an X extent of 3 labelled Length. Any other value keeps the sizes
            // as given and leaves all three labels null.
            switch (locType)
            {
                //平躺横放（主要为绘制列表提供参考--x轴方向）
                case 0:
                    length = boxLength;
                    width = boxWidth;
                    height = boxHeight;
                    p4[0] = ApplicationStrings.Length_S;
                    p4[1] = ApplicationStrings.Width_S;
                    p4[2] = ApplicationStrings.Height_S;
                    break;
                //平躺顺放（主要为绘制列表提供参考--y轴方向）
                case 1:
                    length = boxWidth;
                    width = boxLength;
                    height = boxHeight;
                    p4[1] = ApplicationStrings.Length_S;
                    p4[0] = ApplicationStrings.Width_S;
                    p4[2] = ApplicationStrings.Height_S;
                    break;
                //侧立横放（主要为绘制列表提供参考--xz平面）
                case 2:
                    length = boxLength;
                    width = boxHeight;
                    height = boxWidth;
                    p4[0] = ApplicationStrings.Length_S;
                    p4[2] = ApplicationStrings.Width_S;
                    p4[1] = ApplicationStrings.Height_S;
                    break;
                //侧立顺放（主要为绘制列表提供参考--zx平面）
                case 3:
                    length = boxHeight;
                    width = boxLength;
                    height = boxWidth;
                    p4[1] = ApplicationStrings.Length_S;
                    p4[2] = ApplicationStrings.Width_S;
                    p4[0] = ApplicationStrings.Height_S;
                    break;
                //竖放（主要为绘制列表提供参考--yz平面）
                case 4:
                    length = boxHeight;
                    width = boxWidth;
                    height = boxLength;
                    p4[2] = ApplicationStrings.Length_S;
                    p4[1] = ApplicationStrings.Width_S;
                    p4[0] = ApplicationStrings.Height_S;
                    break;
                //竖放（主要为绘制列表提供参考--zy平面）
                case 5:
                    length = boxWidth;
                    width = boxHeight;
                    height = boxLength;
                    p4[2] = ApplicationStrings.Length_S;
                    p4[0] = ApplicationStrings.Width_S;
                    p4[1] = ApplicationStrings.Height_S;
                    break;
            }

            //************************************************
            //绘制外框（尺寸为length+0.005f,width+0.005f,height+0.005f）
            OpenGL.glPushMatrix();
            // The edge colour halves each channel of the fill colour with integer division (255
            // becomes 127), and the wire cube is 0.005 larger on each axis than the solid; both
            // cubes are centred on the origin.
            Color t100 = Color.FromArgb(color.R / 2, color.G / 2, color.B / 2); //设定积载块边框为半成的积载块颜色属性值
            OpenGL.glColor3ub(t100.R, t100.G, t100.B);
            OpenGL.glLineWidth(0.5f);
            OpenGL.glScalef(width + 0.005f, height + 0.005f, length + 0.005f);
            GLUT.glutWireCube(1.0);
            OpenGL.glPopMatrix();
            //绘制普通方形长方体
            OpenGL.glPushMatrix(); //原始开始点
            OpenGL.glColor3ub(color.R, color.G, color.B);
            // X takes width, Y height and Z length, the same frame DrawBoxDimensions uses for its
            // lines.
            OpenGL.glScalef(width, height, length);
            GLUT.glutSolidCube(1.0);
            OpenGL.glPopMatrix();
            //************************************************
            DrawBoxDimensions(length, width, height, p4);
        }

        /// <summary>
        /// 绘制长方体尺寸标注
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="labels"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawBoxDimensions(float length, float width, float height, string[] labels)
        {
            // Same layout as the container annotations at a smaller scale: extension lines reach
            // 0.2 beyond the box and dimension lines run at 0.1. The length line runs along Z
            // beside the +X face, the width line along X behind the +Z face, and the height line
            // up the front edge beside the +X face.
            OpenGL.glColor3ub(0, 0, 0);

            //length线箭头
            DrawLine(new float[3] { 0.5f * width, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.2f, -0.5f * height, -0.5f * length });
            DrawLine(new float[3] { 0.5f * width, -0.5f * height, 0.5f * length }, new float[3] { 0.5f * width + 0.2f, -0.5f * height, 0.5f * length });
            DrawLine(new float[3] { 0.5f * width + 0.1f, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.1f, -0.5f * height, 0.5f * length });

            //width线箭头
            DrawLine(new float[3] { -0.5f * width, -0.5f * height, 0.5f * length }, new float[3] { -0.5f * width, -0.5f * height, 0.5f * length + 0.2f });
            DrawLine(new float[3] { 0.5f * width, -0.5f * height, 0.5f * length }, new float[3] { 0.5f * width, -0.5f * height, 0.5f * length + 0.2f });
            DrawLine(new float[3] { -0.5f * width, -0.5f * height, 0.5f * length + 0.1f }, new float[3] { 0.5f * width, -0.5f * height, 0.5f * length + 0.1f });

            //height线箭头
            DrawLine(new float[3] { 0.5f * width, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.2f, -0.5f * height, -0.5f * length });
            DrawLine(new float[3] { 0.5f * width, 0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.2f, 0.5f * height, -0.5f * length });
            DrawLine(new float[3] { 0.5f * width + 0.1f, -0.5f * height, -0.5f * length }, new float[3] { 0.5f * width + 0.1f, 0.5f * height, -0.5f * length });

            // labels[0] sits beside the Z line near its middle, labels[1] beyond the rear face for
            // the X line and labels[2] at mid-height for the Y line, all at font size 10.
            DrawLabel(new float[3] { width / 2 + 0.05f, -height / 2, 0.02f }, labels[0], 10);
            DrawLabel(new float[3] { 0, -height / 2, length / 2 + 0.15f }, labels[1], 10);
            DrawLabel(new float[3] { width / 2 + 0.05f, 0, -length / 2 + 0.05f }, labels[2], 10);
        }

        /// <summary>
        /// 绘制异型积载块.
        /// </summary>
        /// <param name="top">积载块的Top直径值</param>
        /// <param name="height">长向高度</param>
        /// <param name="color">颜色值</param>
        /// <param name="locType">摆放方式（某一方向）</param>
        /// <param name="style">高保真积载图绘制模式（填充/点线显示）</param>
        /// <param name="slices"></param>
        /// <param name="stacks"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawOrientedCylinder(float top, float height, Color color, int locType, uint style, int slices, int stacks)
        {
            // Draws one cylinder centred on the origin: locType 0 and 1 turn its axis from Z to
            // +Y, 2 and 3 turn it to +X, and other values keep it on Z. Scaling the unit cylinder
            // by top, top, height makes top its diameter and height its length.
            OpenGL.glPushMatrix();
            //绘制异型件的原始点在底端
            switch (locType)
            {
                //平躺
                case 0:
                case 1:
                    OpenGL.glRotatef(-90, 1, 0, 0);
                    break;
                //侧立
                case 2:
                case 3:
                    OpenGL.glRotatef(90, 0, 1, 0);
                    break;
            }

            OpenGL.glColor3ub(color.R, color.G, color.B);
            OpenGL.glScalef(top, top, height);
            DrawCylinder(style, slices, stacks, false);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 绘制积载块(圆柱+圆截面).
        /// </summary>
        /// <param name="posX">积载块长向坐标</param>
        /// <param name="posY">积载块高向坐标</param>
        /// <param name="posZ">积载块宽向坐标</param>
        /// <param name="top">积载块的Top直径值</param>
        /// <param name="height">长向高度</param>
        /// <param name="locType">摆放方式（某一方向）</param>
        /// <param name="style">高保真积载图绘制模式（填充/点线显示）</param>
        /// <param name="slices"></param>
        /// <param name="stacks"></param>
        /// <param name="isTexture">是否使用贴图</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawCylinderAt(float posX, float posY, float posZ, float top, float height, int locType, uint style, int slices, int stacks, bool isTexture)
        {
            // Unlike DrawOrientedCylinder, this places the cylinder by its bounding-box corner:
            // after moving to posX, posY, posZ it moves to the box centre, whose extents depend on
            // the orientation. locType 0, top 0.3 and height 1.2 at (1, 0, 2) put the centre at
            // (1.15, 0.6, 2.15) with the axis vertical.
            OpenGL.glPushMatrix();
            OpenGL.glTranslatef(posX, posY, posZ);

            //转换绘图方向行
            switch (locType)
            {
                case 0:
                case 1:
                    OpenGL.glTranslatef(top / 2, height / 2, top / 2);
                    OpenGL.glRotatef(-90, 1, 0, 0);
                    break;
                case 2:
                case 3:
                    OpenGL.glTranslatef(height / 2, top / 2, top / 2);
                    OpenGL.glRotatef(90, 0, 1, 0);
                    break;
                // Other locType values keep the axis along Z, so the bounding box extends top
                // along X and Y and height along Z.
                default:
                    OpenGL.glTranslatef(top / 2, top / 2, height / 2);
                    break;
            }

            OpenGL.glScalef(top, top, height);
            //绘制图形
            DrawCylinder(style, slices, stacks, isTexture);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// Draws a cylinder of radius 0.5 and length 1 centred on the origin along Z, using a GLU
        /// quadric created and deleted on each call. The side surface is emitted only for GLU_FILL;
        /// both end caps are always drawn, as rings from radius 0.025 to 0.5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawCylinder(uint style, int slices, int stacks, bool isTexture)
        {
            OpenGL.glPushMatrix();
            GLUquadric glUquadricObj = GLU.gluNewQuadric();
            GLU.gluQuadricNormals(glUquadricObj, GLU.GLU_SMOOTH);
            GLU.gluQuadricDrawStyle(glUquadricObj, style);
            if (isTexture)
            {
                GLU.gluQuadricTexture(glUquadricObj, 1);
            }

            OpenGL.glTranslatef(0.0f, 0.0f, -0.5f);
            if (style == GLU.GLU_FILL)
            {
                GLU.gluCylinder(glUquadricObj, 0.5, 0.5, 1.0, slices, stacks);
            }

            // The bottom cap faces −Z and, after moving up by the full length, the top cap faces
            // +Z, so both cap normals point away from the cylinder.
            GLU.gluQuadricOrientation(glUquadricObj, GLU.GLU_INSIDE);
            GLU.gluDisk(glUquadricObj, 0.025, 0.5, slices, stacks);

            OpenGL.glTranslatef(0.0f, 0.0f, 1);

            GLU.gluQuadricOrientation(glUquadricObj, GLU.GLU_OUTSIDE);
            GLU.gluDisk(glUquadricObj, 0.025, 0.5, slices, stacks);
            GLU.gluDeleteQuadric(glUquadricObj);

            OpenGL.glPopMatrix();
        }
        #endregion

        #region 直线

        /// <summary>
        /// Emits one segment between two 3-element points in the current colour and line width,
        /// each call in its own glBegin/glEnd pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawLine(float[] start, float[] end)
        {
            OpenGL.glBegin(GL.GL_LINES);
            GL.glVertex3fv(start);
            GL.glVertex3fv(end);
            OpenGL.glEnd();
        }
        #endregion

        #region Text

        /// <summary>
        /// 执行使用OpenGl显示文本
        /// </summary>
        /// <param name="str">待显示的文本</param>
        /// <param name="font">字体属性</param>
        /// <param name="color">字体颜色属性</param>
        /// <param name="bytes">对应的一维byte数组</param>
        /// <param name="size">传入传出转化的字符串长度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RenderTextToBitmap(string str, Font font, Color color, out byte[] bytes, out SizeF size)
        {
            // A temporary Control supplies a Graphics only for measuring; SizeF.ToSize truncates
            // and one pixel of width is added. A 40.6 × 15.2 measurement becomes 41 × 15, so the
            // buffer holds 41 × 15 × 4 = 2460 bytes.
            Control control = new Control();
            Graphics graphics = control.CreateGraphics();
            size = graphics.MeasureString(str, font).ToSize() + new Size(1, 0);
            graphics.Dispose();
            control.Dispose();

            bytes = new byte[(int)size.Width * (int)size.Height * 4];
            Bitmap bitmap;
            bitmap = new Bitmap((int)size.Width, (int)size.Height);
            Graphics bitmapGraphics = Graphics.FromImage(bitmap);
            Brush brush = new SolidBrush(color);

            // The bitmap is cleared to fully transparent black before the text is drawn in the
            // requested colour, so only the glyph pixels carry colour.
            bitmapGraphics.Clear(Color.FromArgb(0, 0, 0, 0));
            bitmapGraphics.DrawString(str, font, brush, new Rectangle(0, 0, (int)size.Width, (int)size.Height));
            MemoryStream stream;
            stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            // The bitmap is encoded as BMP in memory and the 54 bytes of BMP file and info header
            // are skipped, so the bytes copied into the buffer are pixel data for glDrawPixels.
            Array.Copy(stream.ToArray(), 54, bytes, 0, bytes.Length);

            stream.Dispose();        //关闭流
            brush.Dispose();
            bitmapGraphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// 使用OpenGL显示左上方信息文本
        /// </summary>
        /// <param name="str">待显示的文本</param>
        /// <param name="mWidth">窗口宽度</param>
        /// <param name="mHeight">窗口高度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawTextOverlay(string str, int mWidth, int mHeight)
        {
            //如果字符串为空，直接返回
            if (str.Equals(string.Empty))
            {
                // An empty string returns before any matrix or projection change, so nothing needs
                // restoring.
                return;
            }

            //***********************************************************
            //获取二进制数组
            byte[] array;
            SizeF sizeF;
            //定义显示的字体
            Font font = new Font(ColumnKeys.StringTable.GetString(8190), 10);
            // Black text at size 10 in the font family taken from the string table.
            Color color = Color.Black;
            // Both matrices are then saved and reset, and a window-sized orthographic projection
            // centred on the origin is set; the raster position lies at the left edge one text
            // height below the top, so the bitmap, drawn upward from that point, ends at the top
            // edge. For an 800 × 600 window and 15-pixel text that is (−400, 285).
            RenderTextToBitmap(str, font, color, out array, out sizeF);
            //***********************************************************

            //修改显示投影类型，修改显示投影矩阵
            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            //保存原来的显示投影矩阵信息
            OpenGL.glPushMatrix();
            //重置矩阵为单位矩阵
            OpenGL.glLoadIdentity();

            //修改片段投影，修改片断投影矩阵
            OpenGL.glMatrixMode(GL.GL_PROJECTION);
            //保存原来的片段投影矩阵信息
            OpenGL.glPushMatrix();
            //重置矩阵为单位矩阵
            OpenGL.glLoadIdentity();

            //设置正投影矩阵
            OpenGL.glOrtho(-mWidth / 2, mWidth / 2, -mHeight / 2, mHeight / 2, -100, 100);

            //设置当前栅格化位置在载体坐标（-x,y,z）
            OpenGL.glRasterPos3f(-mWidth / 2, mHeight / 2 - sizeF.Height, 100);
            //输出图象字符串
            GL.glDrawPixels((int)sizeF.Width, (int)sizeF.Height, GL.GL_RGBA, GL.GL_UNSIGNED_BYTE, array);

            //重新调用保存的变换矩阵信息
            //修改片段投影，修改片断投影矩阵
            OpenGL.glPopMatrix();
            //修改显示投影类型，修改显示投影矩阵
            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            // The projection matrix is popped while still in projection mode, then the mode is
            // switched back and the modelview matrix popped, leaving modelview as the current
            // mode.
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 使用OpenGL显示左下方信息文本
        /// </summary>
        /// <param name="str">待显示的文本</param>
        /// <param name="mWidth">窗口宽度</param>
        /// <param name="mHeight">窗口高度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawTextAtOrigin(string str, int mWidth, int mHeight)
        {
            //如果字符串为空，直接返回
            if (str.Equals(string.Empty))
            {
                return;
            }

            //***********************************************************
            //获取二进制数组
            byte[] array;
            SizeF sizeF;
            //定义显示的字体
            Font font = new Font(ColumnKeys.StringTable.GetString(8190), 10);
            Color color = Color.Black;
            // Same steps as DrawTextOverlay, except that the raster position is the lower-left
            // corner of the window, so the text grows upward from the bottom edge.
            RenderTextToBitmap(str, font, color, out array, out sizeF);
            //***********************************************************

            //修改显示投影类型，修改显示投影矩阵
            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            //保存原来的显示投影矩阵信息
            OpenGL.glPushMatrix();
            //重置矩阵为单位矩阵
            OpenGL.glLoadIdentity();

            //修改片段投影，修改片断投影矩阵
            OpenGL.glMatrixMode(GL.GL_PROJECTION);
            //保存原来的片段投影矩阵信息
            OpenGL.glPushMatrix();
            //重置矩阵为单位矩阵
            OpenGL.glLoadIdentity();

            //设置正投影矩阵
            OpenGL.glOrtho(-mWidth / 2, mWidth / 2, -mHeight / 2, mHeight / 2, -100, 100);

            //设置当前栅格化位置在窗口左下角
            OpenGL.glRasterPos3f(-mWidth / 2, -mHeight / 2, 100);
            //输出图象字符串
            GL.glDrawPixels((int)sizeF.Width, (int)sizeF.Height, GL.GL_RGBA, GL.GL_UNSIGNED_BYTE, array);

            //重新调用保存的变换矩阵信息
            //修改片段投影，修改片断投影矩阵
            OpenGL.glPopMatrix();
            //修改显示投影类型，修改显示投影矩阵
            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 显示文字.
        /// </summary>
        /// <param name="packedUnit">装载单元</param>
        /// <param name="mWidth">窗口宽度</param>
        /// <param name="mHeight">窗口高度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawBarycentreText(PackedUnit packedUnit, int mWidth, int mHeight)
        {
            //有积载块
            if (packedUnit != null && packedUnit.LoadBlocks.Count > 0)
            {
                // Offsets are measured from the centre of the inner space along X and Z.
                float transX = packedUnit.ContainerType.InnerX / 2;
                float transZ = packedUnit.ContainerType.InnerZ / 2;
                //计算积载重心（参照箱体中心）
                float coordX = transX;
                float coordZ = transZ;
                float coordH = 0;
                // The out arguments overwrite the initial values; the second output, the Y
                // coordinate, lands in coordH, and the third, the Z coordinate, in coordZ.
                CalculateBarycentre(packedUnit, out coordX, out coordH, out coordZ);
                //计算重心偏移
                float transform = coordX - transX;
                // Example: InnerZ 12 and a centre at Z 6.6 give an offset of 0.6, shown with |0.6
                // / 12 × 100| = 5.00%; the lengthwise line reports Z and the widthwise line
                // reports X.
                float recovertransform = coordZ - transZ;
                StringBuilder str = new StringBuilder();
                str.Append(ApplicationStrings.BarycentreOffset + ":");
                str.Append("\r\n");
                str.Append(ApplicationStrings.Lengthwize + ": " + SmartUnit.Instance.GetSizeWithFitAccuacy(recovertransform) + " (" +
                           Math.Abs(recovertransform / packedUnit.ContainerType.InnerZ * 100).ToString("0.00") + "%" + ")");
                str.Append("\r\n");
                str.Append(ApplicationStrings.Widthwize + ": " + SmartUnit.Instance.GetSizeWithFitAccuacy(transform) + " (" + Math.Abs(transform / packedUnit.ContainerType.InnerX * 100).ToString("0.00") + "%" +
                           ")");
                // The text is drawn from the window's lower-left corner; the null and count check
                // above keeps CalculateBarycentre from running without blocks.
                DrawTextAtOrigin(str.ToString(), mWidth, mHeight);
            }
        }

        /// <summary>
        /// 执行使用OpenGl在窗口中央显示“Trial version”.
        /// </summary>
        /// <param name="mWidth">窗口宽度</param>
        /// <param name="mHeight">窗口高度</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawTrialWatermark(int mWidth, int mHeight)
        {
            // Renders the trial text in 80-point bold black and centres it on the window.
            byte[] array;
            SizeF sizeF;
            //打印试用版字符串
            Font font =
                new Font(ColumnKeys.StringTable.GetString(8190), 80, FontStyle.Bold);
            Color black = Color.Black;
            RenderTextToBitmap(ApplicationStrings.Trialversion, font, black, out array, out sizeF);

            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            OpenGL.glPushMatrix();
            OpenGL.glLoadIdentity();

            OpenGL.glMatrixMode(GL.GL_PROJECTION);
            OpenGL.glPushMatrix();
            OpenGL.glLoadIdentity();

            // The viewport is set to the full window before the projection; glViewport is not part
            // of the matrix stacks, so the pops below leave this viewport in place.
            OpenGL.glViewport(0, 0, mWidth, mHeight);
            OpenGL.glOrtho(-mWidth / 2, mWidth / 2, -mHeight / 2, mHeight / 2, -200, 200);

            // Minus half the bitmap size centres the image: a 600 × 120 bitmap starts at (−300,
            // −60), so its middle falls on the window centre.
            OpenGL.glRasterPos3f(-sizeF.Width / 2, -sizeF.Height / 2, 200);
            GL.glDrawPixels((int)sizeF.Width, (int)sizeF.Height, GL.GL_RGBA, GL.GL_UNSIGNED_BYTE, array);

            OpenGL.glPopMatrix();

            OpenGL.glMatrixMode(GL.GL_MODELVIEW);
            OpenGL.glPopMatrix();
        }

        /// <summary>
        /// 使用OpenGL显示积载块上方信息文本
        /// </summary>
        /// <param name="pos3d">信息的显示位置，以OpenGL坐标表示</param>
        /// <param name="str">待显示的文本</param>
        /// <param name="size">字体大小</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawLabel(float[] pos3d, string str, int size)
        {
            //***********************************************************
            //获取二进制数组
            byte[] array;
            SizeF sizeF;
            //定义显示的字体
            Font font = new Font(ColumnKeys.StringTable.GetString(8190), size, FontStyle.Regular);
            Color color = Color.Black;
            // No special projection is set here: glRasterPos3f transforms the 3D point by the
            // current modelview and projection matrices, so the label follows the scene, with its
            // bitmap's lower-left corner on that point. A new Font and bitmap are built on every
            // call.
            RenderTextToBitmap(str, font, color, out array, out sizeF);
            //***********************************************************

            OpenGL.glRasterPos3f(pos3d[0], pos3d[1], pos3d[2]);
            GL.glDrawPixels((int)sizeF.Width, (int)sizeF.Height, GL.GL_RGBA, GL.GL_UNSIGNED_BYTE, array);
        }
        #endregion

        #region 外框

        /// <summary>
        /// 绘制容器外框.
        /// </summary>
        /// <param name="containerType">集装箱类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawContainerOutline(ContainerType containerType)
        {
            //len--x width=y height=z
            OpenGL.glPushMatrix();
            // Same two-cube look as DrawPackedUnitBounds, sized by a ContainerType's outer
            // dimensions with the corner at the origin.
            OpenGL.glScalef(containerType.OutX, containerType.OutY, containerType.OutZ);
            OpenGL.glTranslatef(0.5f, 0.5f, 0.5f);

            OpenGL.glColor3f(0.6f, 0.6f, 0.6f);
            GLUT.glutWireCube(1.0);

            OpenGL.glColor3f(0.1f, 0.2f, 0.1f);
            GLUT.glutSolidCube(1.0);
            OpenGL.glPopMatrix();
        }
        #endregion
    }
}
