// Stand-in for Telerik UI for WinForms: each Rad* control is the matching Windows Forms control.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI.Localization;

namespace Telerik.WinControls.UI
{
    public class RadForm : Form
    {
    }

    public class RadButton : Button
    {
    }

    public class RadPanel : Panel
    {
    }

    /// <summary>
    /// Pages shown as tabs.
    /// </summary>
    public class RadPageView : TabControl
    {
    }

    public class RadPageViewPage : TabPage
    {
    }

    /// <summary>
    /// A data grid. Its own texts come from the current grid localization provider: with no rows
    /// it shows "NoDataText", and its context menu copies cells and deletes the current row.
    /// </summary>
    public class RadGridView : DataGridView
    {
        public RadGridView()
        {
            RowsAdded += (s, e) => Invalidate();
            RowsRemoved += (s, e) => Invalidate();
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add(new ToolStripMenuItem { Name = RadGridStringId.Copy });
            ContextMenuStrip.Items.Add(new ToolStripMenuItem { Name = RadGridStringId.DeleteRow });
            ContextMenuStrip.Items[0].Click += (s, e) => Clipboard.SetDataObject(GetClipboardContent());
            ContextMenuStrip.Items[1].Click += (s, e) =>
            {
                if (CurrentRow != null && AllowUserToDeleteRows && !ReadOnly)
                    Rows.Remove(CurrentRow);
            };
            ContextMenuStrip.Opening += (s, e) =>
            {
                foreach (ToolStripItem item in ContextMenuStrip.Items)
                    item.Text = RadGridLocalizationProvider.CurrentProvider.GetLocalizedString(item.Name);
            };
        }

        /// <summary>
        /// The text shown when the grid has no rows.
        /// </summary>
        public string NoDataText
        {
            get { return RadGridLocalizationProvider.CurrentProvider.GetLocalizedString(RadGridStringId.NoDataText); }
        }

        /// <summary>
        /// An enum property is chosen from a drop-down of the enum's names.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in Columns.Cast<DataGridViewColumn>().Where(c => c.ValueType != null && c.ValueType.IsEnum && !(c is DataGridViewComboBoxColumn)).ToList())
            {
                int index = column.Index;
                Columns.Remove(column);
                Columns.Insert(index, new DataGridViewComboBoxColumn
                {
                    Name = column.Name,
                    HeaderText = column.HeaderText,
                    DataPropertyName = column.DataPropertyName,
                    ValueType = column.ValueType,
                    DataSource = Enum.GetValues(column.ValueType),
                    ReadOnly = column.ReadOnly
                });
            }
            base.OnDataBindingComplete(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Rows.Count == 0)
            {
                TextRenderer.DrawText(e.Graphics, NoDataText, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }

    /// <summary>
    /// A text column of a grid.
    /// </summary>
    public class GridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
        public string GetName()
        {
            return Name;
        }
    }

    /// <summary>
    /// A check-box column of a grid.
    /// </summary>
    public class GridViewCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public string GetName()
        {
            return Name;
        }
    }

    /// <summary>
    /// A number column of a grid.
    /// </summary>
    public class GridViewDecimalColumn : DataGridViewTextBoxColumn
    {
        public string GetName()
        {
            return Name;
        }
    }
}

namespace Telerik.WinControls.UI.Localization
{
    /// <summary>
    /// Ids of the grid's own texts.
    /// </summary>
    public static class RadGridStringId
    {
        public const string NoDataText = "NoDataText";
        public const string Copy = "Copy";
        public const string DeleteRow = "DeleteRow";
    }

    /// <summary>
    /// Gives the texts that the grids show of their own; the program sets CurrentProvider to
    /// its language's provider.
    /// </summary>
    public class RadGridLocalizationProvider
    {
        private static RadGridLocalizationProvider _current = new RadGridLocalizationProvider();

        public static RadGridLocalizationProvider CurrentProvider
        {
            get { return _current; }
            set { _current = value ?? new RadGridLocalizationProvider(); }
        }

        public virtual string GetLocalizedString(string id)
        {
            switch (id)
            {
                case RadGridStringId.NoDataText:
                    return "No data to display";
                case RadGridStringId.Copy:
                    return "Copy";
                case RadGridStringId.DeleteRow:
                    return "Delete Row";
                default:
                    return string.Empty;
            }
        }
    }
}
