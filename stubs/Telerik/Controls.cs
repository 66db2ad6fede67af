// Stand-in for Telerik UI for WinForms: each Rad* control is the matching Windows Forms control.
using System.Drawing;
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
    /// A data grid. With no rows it shows the text that the current grid localization provider
    /// gives for "NoDataText".
    /// </summary>
    public class RadGridView : DataGridView
    {
        public RadGridView()
        {
            RowsAdded += (s, e) => Invalidate();
            RowsRemoved += (s, e) => Invalidate();
        }

        /// <summary>
        /// The text shown when the grid has no rows.
        /// </summary>
        public string NoDataText
        {
            get { return RadGridLocalizationProvider.CurrentProvider.GetLocalizedString(RadGridStringId.NoDataText); }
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
            return id == RadGridStringId.NoDataText ? "No data to display" : string.Empty;
        }
    }
}
