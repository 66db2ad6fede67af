/*
 * Drives the main window on a saved, computed task of cartons and drums and checks the pictures it
 * draws by reading their pixels. Each test opens the window through OpenComputedUnit and selects
 * the packed-unit node. It then looks for the container colour and each goods colour in the
 * picture. Changing the view direction, stepping through the loading order, turning a block with
 * undo and redo, and opening the report nodes must each change or save the pictures as expected.
 * The class is in the xUnit "data" collection, so it does not run in parallel with other tests in
 * that collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using LoadMaster.Graphic;
using LoadMaster.Imaging;
using LoadMaster.Win;
using Xunit;

namespace LoadMaster.Tests
{
    [Collection("data")]
    public class RenderingTests
    {
        /// <summary>
        /// Has matches this colour within 1 on each of R, G and B.
        /// </summary>
        private static readonly Color ContainerColour = Color.FromArgb(102, 128, 255);

        /// <summary>
        /// The main window with a computed task of the company, its packed unit's node selected.
        /// </summary>
        private static MainForm OpenComputedUnit(out PackedUnitView view)
        {
            // The setup saves the task, computes its plan and saves it again. It goes on with the
            // object returned by the first Save.
            MainForm main = Ui.OpenMainWindow(out _, () =>
            {
                LoadingTask task = BusinessObjectTests.NewTask(TaskType.OrderLoading);
                PackingGoods carton = BusinessObjectTests.Line("carton", 0.6f, 0.4f, 0.3f, 40);
                PackingGoods drum = BusinessObjectTests.Line("drum", 0.5f, 0.5f, 0.8f, 12);
                carton.GColor = Color.Orange.ToArgb();
                drum.GColor = Color.Purple.ToArgb();
                task.PackingGoodsList.Add(carton);
                task.PackingGoodsList.Add(drum);
                task = task.Save();
                task.ComputeLoadPlan();
                task.Save();
            });
            main.TaskTree.SelectedNode = main.TaskTree.Nodes[0];
            // Find with true searches every level of the tree for a node whose key is the
            // PackedUnit type name.
            main.TaskTree.SelectedNode = main.TaskTree.Nodes.Find(TreeViewNodeType.PackedUnit.ToString(), true).First();
            // Selecting the node must put a PackedUnitView first in the detail panel.
            view = Assert.IsType<PackedUnitView>(main.Detail.Controls[0]);
            return main;
        }

        private static PackedUnit Unit(MainForm main)
        {
            return (PackedUnit)main.TaskTree.SelectedNode.Tag;
        }

        /// <summary>
        /// Copies the image into a 32-bit ARGB bitmap, so each pixel is one int and the rows follow
        /// each other without padding. Two pictures compare equal with Assert.Equal only when every
        /// pixel matches.
        /// </summary>
        private static int[] Pixels(Image image)
        {
            using (var bitmap = new Bitmap(image))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var pixels = new int[bitmap.Width * bitmap.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);
                return pixels;
            }
        }

        private static bool Has(IEnumerable<int> pixels, Color colour)
        {
            // Alpha is ignored. Distinct first means each colour is compared only once.
            return pixels.Distinct().Select(Color.FromArgb).Any(p => Math.Abs(p.R - colour.R) <= 1 && Math.Abs(p.G - colour.G) <= 1 && Math.Abs(p.B - colour.B) <= 1);
        }

        private static Color[] GoodsColours(PackedUnit unit)
        {
            // The two goods get different colours, so this gives one colour per goods type.
            return unit.LoadBlocks.Select(b => Color.FromArgb(b.GColor)).Distinct().ToArray();
        }

        [Fact]
        public void A_computed_unit_is_drawn_in_its_result_node_and_the_view_direction_turns_it()
        {
            // The front view must show the container colour, black and both goods colours.
            MainForm main = OpenComputedUnit(out PackedUnitView view);
            int[] front = Pixels(view.Picture.Image);
            Assert.True(Has(front, ContainerColour));
            Assert.True(Has(front, Color.Black));
            Assert.Equal(2, GoodsColours(Unit(main)).Length);
            Assert.All(GoodsColours(Unit(main)), colour => Assert.True(Has(front, colour)));

            // Choosing the top view must redraw the picture differently.
            Ui.Find<ComboBox>(view, "Direction").SelectedItem = ViewDirection.Top;
            Assert.NotEqual(front, Pixels(view.Picture.Image));
            main.Close();
        }

        [Fact]
        public void The_step_view_draws_a_picture_a_block_in_loading_order()
        {
            MainForm main = OpenComputedUnit(out PackedUnitView view);
            PackedUnit unit = Unit(main);
            Color first = Color.FromArgb(unit.LoadBlocks[0].GColor);
            // Single fails unless exactly one other goods colour exists.
            Color other = GoodsColours(unit).Single(c => c != first);

            Ui.Find<NumericUpDown>(view, "Step").Value = 1;
            int[] firstStep = Pixels(view.Picture.Image);
            // At step 1 only the first block is drawn, so the other goods colour must not appear.
            Assert.False(Has(firstStep, other));

            // One step picture is made for each load block, at 400 by 300.
            List<Image> steps = OpenglDrawImage.DrawStep3DImages(unit, 400, 300, false);
            Assert.Equal(unit.LoadBlocks.Count, steps.Count);
            for (int i = 0; i < steps.Count; i++)
            {
                int[] pixels = Pixels(steps[i]);
                Color active = Color.FromArgb(unit.LoadBlocks[i].GColor);
                Assert.True(Has(pixels, active), "step " + (i + 1));
                // The blocks of earlier steps are white, so the other goods' colour is absent.
                Assert.False(Has(pixels, active == first ? other : first), "step " + (i + 1));
            }
            main.Close();
        }

        [Fact]
        public void A_block_turned_in_the_view_is_drawn_turned_until_the_turn_is_undone()
        {
            MainForm main = OpenComputedUnit(out PackedUnitView view);
            // Selects the last block in the grid; the turn below acts on the selected block.
            int last = view.Blocks.Rows.Count - 1;
            view.Blocks.CurrentCell = view.Blocks.Rows[last].Cells[0];
            var block = (LoadBlock)view.Blocks.Rows[last].DataBoundItem;
            int before = block.LocType;
            int[] picture = Pixels(view.Picture.Image);

            // Moves the orientation on by two, wrapping within 0 to 5; for example, 5 becomes 1.
            Ui.Find<ComboBox>(view, "Orientation").SelectedItem = (before + 2) % 6;
            Ui.Click(view, "TurnButton");
            Assert.Equal((before + 2) % 6, block.LocType);
            Assert.NotEqual(picture, Pixels(view.Picture.Image));

            Ui.Click(view, "UndoButton");
            Assert.Equal(before, block.LocType);
            // Undo must restore both the orientation and the exact pixels of the first picture.
            // Redo must bring the turn back.
            Assert.Equal(picture, Pixels(view.Picture.Image));
            Ui.Click(view, "RedoButton");
            Assert.Equal((before + 2) % 6, block.LocType);
            main.Close();
        }

        [Fact]
        public void The_report_node_saves_the_unit_and_step_pictures_and_shows_them()
        {
            MainForm main = OpenComputedUnit(out _);
            PackedUnit unit = Unit(main);
            Ui.ChooseUnits(main, "m", "lb");
            // The expected weight is the unit's kilograms × 2.20462262, rounded to 3 places; 10 kg
            // gives 22.046. It is a float, so it compares equal with the grid cell's value.
            float pounds = (float)Math.Round(unit.GWeightKg * 2.20462262f, 3);
            main.TaskTree.SelectedNode = main.TaskTree.Nodes.Find(TreeViewNodeType.TaskReport.ToString(), true).Single();
            Assert.Equal(pounds, Ui.Find<DataGridView>(main.Detail, "DetailView").Rows[0].Cells["Weight"].Value);
            main.TaskTree.SelectedNode = main.TaskTree.Nodes.Find(TreeViewNodeType.PackedUnitListReport.ToString(), true).Single();

            var report = Assert.IsType<ReportView>(main.Detail.Controls[0]);
            // Exactly one global picture plus one per block must be in this folder, so it must
            // hold only this unit's PNG files.
            string folder = LoadingImageHelper.Pack3DImagesDir;
            string global = unit.GlobalImage.Substring("file:///".Length);
            Assert.Equal(Path.GetFullPath(folder), Path.GetDirectoryName(Path.GetFullPath(global)));
            Assert.Equal(1 + unit.LoadBlocks.Count, Directory.GetFiles(folder, "*.png").Length);
            Assert.All(unit.LoadBlocks, b => Assert.True(File.Exists(b.StepImage.Substring("file:///".Length))));
            // Reading the bytes first means the loaded image does not keep the file open.
            using (var image = Image.FromStream(new MemoryStream(File.ReadAllBytes(global))))
            {
                int[] pixels = Pixels(image);
                Assert.True(Has(pixels, ContainerColour));
                Assert.All(GoodsColours(unit), colour => Assert.True(Has(pixels, colour)));
            }
            // The report shows one picture box for each saved picture.
            Assert.Equal(1 + unit.LoadBlocks.Count, report.Controls.OfType<PictureBox>().Count());
            Assert.Contains(report.Controls.OfType<Label>(), l => l.Text == new ReportStringResources().ContainerLoadResultList);
            Assert.Contains(report.Controls.OfType<Label>(), l => l.Text.Contains(new ReportStringResources().Weight + ": " + pounds + " lb"));
            // Sets the units back to metres and kilograms before the window closes.
            Ui.ChooseUnits(main, "m", "kg");
            main.Close();
        }
    }
}
