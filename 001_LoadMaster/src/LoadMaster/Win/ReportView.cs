using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using LoadMaster.Imaging;

namespace LoadMaster.Win
{
    /// <summary>
    /// A report of packed units: for each unit its figures and picture, then the picture of each
    /// loading step, with the report captions.
    /// </summary>
    public class ReportView : FlowLayoutPanel
    {
        public ReportView(LoadingTask task, string title, IEnumerable<PackedUnit> units)
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
            // The pictures are made when the task has none yet, or when a later report removed them.
            if (task.PackedUnits.Concat(task.InterimPackedUnits).Any(u => u.LoadBlocks.Count > 0 && !File.Exists(FilePath(u.GlobalImage))))
                LoadingImageHelper.SaveLoadingTaskImages(task);
            var captions = new ReportStringResources();
            Add(title, 14);
            foreach (PackedUnit unit in units)
            {
                Add(captions.Name + ": " + unit.Name, 11);
                Add(string.Format("{0}: {1}   {2}: {3:0.00}%   {4}: {5} {6}", captions.PackedGoodsQuantity, unit.GQuantity, captions.VolUseRate,
                    MainForm.VolumeUtilization(unit) * 100, captions.Weight, SmartUnit.Instance.GetWeightWithFitAccuacy(unit.GWeightKg), captions.UnitOfWeight), 9);
                AddPicture(unit.GlobalImage);
                foreach (LoadBlock block in unit.LoadBlocks)
                {
                    Add(string.Format("{0} {1}: {2} x {3}", captions.OperateGuide, block.BlockNo, block.GoodsName, block.GoodsNumber), 9);
                    AddPicture(block.StepImage);
                }
            }
            Add(captions.GeneratedByLoadMaster, 8);
        }

        private void Add(string text, float size)
        {
            Controls.Add(new Label { Text = text, AutoSize = true, Font = new Font(Font.FontFamily, size) });
        }

        private void AddPicture(string path)
        {
            if (!File.Exists(FilePath(path)))
                return;
            using (var stream = File.OpenRead(FilePath(path)))
            using (var image = Image.FromStream(stream))
            {
                Controls.Add(new PictureBox { Image = new Bitmap(image), Size = image.Size });
            }
        }

        /// <summary>
        /// The images are recorded as file addresses.
        /// </summary>
        private static string FilePath(string path)
        {
            return path != null && path.StartsWith("file:///") ? path.Substring("file:///".Length) : path;
        }
    }
}
