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

    /// <summary>
    /// Here the button is a plain Windows Forms Button. Telerik's RadButton is a themed RadControl
    /// and does not derive from Button.
    /// </summary>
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
            // This stub's grid menu has only two items: Copy and Delete Row. Telerik's grid has
            // fuller default context menus, including sorting and column hiding on the header
            // menu.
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
        public const string Add = "Add";
        public const string AddColumnLeft = "AddColumnLeft";
        public const string AddColumnLeftDescription = "AddColumnLeftDescription";
        public const string AddColumnRight = "AddColumnRight";
        public const string AddColumnRightDescription = "AddColumnRightDescription";
        public const string AddNewExpression = "AddNewExpression";
        public const string AddNewRecord = "AddNewRecord";
        public const string AddToGroup = "AddToGroup";
        public const string AddToGroupDescription = "AddToGroupDescription";
        public const string ApplySort = "ApplySort";
        public const string BestFit = "BestFit";
        public const string BestFitColumnDescription = "BestFitColumnDescription";
        public const string BestFitColumns = "BestFitColumns";
        public const string BestFitColumnsDescription = "BestFitColumnsDescription";
        public const string Cancel = "Cancel";
        public const string CancelRowChanges = "CancelRowChanges";
        public const string CancelRowChangesDescription = "CancelRowChangesDescription";
        public const string ChangesIn = "ChangesIn";
        public const string ChooseACondition = "ChooseACondition";
        public const string ChooseAFunction = "ChooseAFunction";
        public const string ChooseAValue = "ChooseAValue";
        public const string ClearFiltering = "ClearFiltering";
        public const string ClearFilteringDescription = "ClearFilteringDescription";
        public const string ClearGrouping = "ClearGrouping";
        public const string ClearGroupingDescription = "ClearGroupingDescription";
        public const string ClearSort = "ClearSort";
        public const string ClearValueEditorSettings = "ClearValueEditorSettings";
        public const string ClientApplicationServices = "ClientApplicationServices";
        public const string Collapse = "Collapse";
        public const string ColumnChooser = "ColumnChooser";
        public const string ColumnIndexOutOfRange = "ColumnIndexOutOfRange";
        public const string ColumnIndexShouldBePositive = "ColumnIndexShouldBePositive";
        public const string ConditionalFormatting = "ConditionalFormatting";
        public const string ConditionalFormattingMenuItem = "ConditionalFormattingMenuItem";
        public const string ConfirmDeleteCaption = "ConfirmDeleteCaption";
        public const string ConfirmDeleteText = "ConfirmDeleteText";
        public const string Copy = "Copy";
        public const string CopyCell = "CopyCell";
        public const string CopyCellDescription = "CopyCellDescription";
        public const string CopyCellValue = "CopyCellValue";
        public const string CopyColumn = "CopyColumn";
        public const string CopyDescription = "CopyDescription";
        public const string CopyGroup = "CopyGroup";
        public const string CopyGroupDescription = "CopyGroupDescription";
        public const string CriterionExistsInAnotherGroup = "CriterionExistsInAnotherGroup";
        public const string CultureSelectorToolText = "CultureSelectorToolText";
        public const string CurrentValue = "CurrentValue";
        public const string CustomFilter = "CustomFilter";
        public const string DataError = "DataError";
        public const string Delete = "Delete";
        public const string DeleteRow = "DeleteRow";
        public const string DeleteRowDescription = "DeleteRowDescription";
        public const string DialogButtonApplyLayoutText = "DialogButtonApplyLayoutText";
        public const string DialogButtonCancelLayoutText = "DialogButtonCancelLayoutText";
        public const string DialogButtonOKLayoutText = "DialogButtonOKLayoutText";
        public const string DialogButtonResetLayoutText = "DialogButtonResetLayoutText";
        public const string Edit = "Edit";
        public const string EditFormatString = "EditFormatString";
        public const string EditRow = "EditRow";
        public const string EditRowDescription = "EditRowDescription";
        public const string EditRowEditMode = "EditRowEditMode";
        public const string EnterAValue = "EnterAValue";
        public const string Field = "Field";
        public const string FieldNameCannotBeNullOrEmpty = "FieldNameCannotBeNullOrEmpty";
        public const string FieldNameZeroIndex = "FieldNameZeroIndex";
        public const string Filter = "Filter";
        public const string FilterRow = "FilterRow";
        public const string FilteringButtonCancel = "FilteringButtonCancel";
        public const string FilteringButtonClear = "FilteringButtonClear";
        public const string FilteringButtonClose = "FilteringButtonClose";
        public const string FilteringButtonSave = "FilteringButtonSave";
        public const string FirstPageTooltip = "FirstPageTooltip";
        public const string FreezeColumn = "FreezeColumn";
        public const string FreezeColumnDescription = "FreezeColumnDescription";
        public const string FunctionCannotBeTheOnlyFieldInChartGroup = "FunctionCannotBeTheOnlyFieldInChartGroup";
        public const string GridGroupByGroupTemplateCaption = "GridGroupByGroupTemplateCaption";
        public const string GridViewDecimalsValidationMessage = "GridViewDecimalsValidationMessage";
        public const string GridViewDefaultTemplateCaption = "GridViewDefaultTemplateCaption";
        public const string GridViewEnableAlternatingRowColorDescription = "GridViewEnableAlternatingRowColorDescription";
        public const string GridViewEnableGroupingDescription = "GridViewEnableGroupingDescription";
        public const string GridViewEnablePagingDescription = "GridViewEnablePagingDescription";
        public const string GridViewEnableRowHeaderColumnDescription = "GridViewEnableRowHeaderColumnDescription";
        public const string GridViewEnableSortingDescription = "GridViewEnableSortingDescription";
        public const string GridViewGridLinesDescription = "GridViewGridLinesDescription";
        public const string GridViewImportExcelMessage = "GridViewImportExcelMessage";
        public const string GridViewImportFileName = "GridViewImportFileName";
        public const string GridViewImportPropertyAlreadySelectedMessage = "GridViewImportPropertyAlreadySelectedMessage";
        public const string GridViewImportPropertyNotSelectedMessage = "GridViewImportPropertyNotSelectedMessage";
        public const string GridViewMultiSelectDescription = "GridViewMultiSelectDescription";
        public const string GridViewPageIndexLessThanZeroError = "GridViewPageIndexLessThanZeroError";
        public const string GridViewPageIndexOutOfRangeError = "GridViewPageIndexOutOfRangeError";
        public const string GridViewPageSizeZeroOrLessError = "GridViewPageSizeZeroOrLessError";
        public const string GridViewShowColumnFooter = "GridViewShowColumnFooter";
        public const string GridViewShowRowHeaderColumnDescription = "GridViewShowRowHeaderColumnDescription";
        public const string GridViewSumGreaterThenDecimalValue = "GridViewSumGreaterThenDecimalValue";
        public const string GridViewViewDevelopment = "GridViewViewDevelopment";
        public const string GridViewViewUnsupported = "GridViewViewUnsupported";
        public const string GridViewViewVirtualized = "GridViewViewVirtualized";
        public const string GroupByBox = "GroupByBox";
        public const string GroupByField = "GroupByField";
        public const string GroupByThisColumn = "GroupByThisColumn";
        public const string GroupByThisColumnDescription = "GroupByThisColumnDescription";
        public const string GroupHeaderColumnNameFormat = "GroupHeaderColumnNameFormat";
        public const string GroupHeaderColumnNameSumFormat = "GroupHeaderColumnNameSumFormat";
        public const string HideColumn = "HideColumn";
        public const string HideColumnDescription = "HideColumnDescription";
        public const string HideGrouping = "HideGrouping";
        public const string ImageCaption = "ImageCaption";
        public const string ImageFileFilterPrompt = "ImageFileFilterPrompt";
        public const string ImageFilterText = "ImageFilterText";
        public const string ImportButtonImportText = "ImportButtonImportText";
        public const string ImportDefaultColumnValue = "ImportDefaultColumnValue";
        public const string ImportExcelImportName = "ImportExcelImportName";
        public const string ImportExcelSheetName = "ImportExcelSheetName";
        public const string ImportHeaderFileType = "ImportHeaderFileType";
        public const string ImportHeaderTableName = "ImportHeaderTableName";
        public const string ImportInvalidFormatDescriptionMessage = "ImportInvalidFormatDescriptionMessage";
        public const string ImportInvalidFormatTitleMessage = "ImportInvalidFormatTitleMessage";
        public const string ImportInvalidSourceDescriptionMessage = "ImportInvalidSourceDescriptionMessage";
        public const string ImportInvalidSourceTitleMessage = "ImportInvalidSourceTitleMessage";
        public const string ImportLeaveBlank = "ImportLeaveBlank";
        public const string ImportWizardCaption = "ImportWizardCaption";
        public const string ImportWizardEncoding = "ImportWizardEncoding";
        public const string ImportWizardFile = "ImportWizardFile";
        public const string ImportWizardItemAlreadySelectedMessage = "ImportWizardItemAlreadySelectedMessage";
        public const string ImportWizardItemNotSelectedMessage = "ImportWizardItemNotSelectedMessage";
        public const string ImportWizardItemPropertiesWarning = "ImportWizardItemPropertiesWarning";
        public const string ImportWizardMapProperties = "ImportWizardMapProperties";
        public const string ImportWizardNewColumnsWarning = "ImportWizardNewColumnsWarning";
        public const string ImportWizardPreview = "ImportWizardPreview";
        public const string ImportWizardSelectSource = "ImportWizardSelectSource";
        public const string ImportWizardTable = "ImportWizardTable";
        public const string ImportXmlImportName = "ImportXmlImportName";
        public const string Include = "Include";
        public const string IncorrectValueTypeForMethod = "IncorrectValueTypeForMethod";
        public const string InsertRow = "InsertRow";
        public const string InsertRowDescription = "InsertRowDescription";
        public const string LastPageTooltip = "LastPageTooltip";
        public const string MemberCannotBeTheOnlyMemberInChartGroup = "MemberCannotBeTheOnlyMemberInChartGroup";
        public const string MergeCellsVertically = "MergeCellsVertically";
        public const string MoveDown = "MoveDown";
        public const string MoveUp = "MoveUp";
        public const string NeedsAtleastOneCriterion = "NeedsAtleastOneCriterion";
        public const string NewRowEditMode = "NewRowEditMode";
        public const string NextMonth = "NextMonth";
        public const string NextPageTooltip = "NextPageTooltip";
        public const string NoDataText = "NoDataText";
        public const string OK = "OK";
        public const string Operator = "Operator";
        public const string PagerBottomFormatString = "PagerBottomFormatString";
        public const string PagerTopFormatString = "PagerTopFormatString";
        public const string PreviousMonth = "PreviousMonth";
        public const string PreviousPageTooltip = "PreviousPageTooltip";
        public const string RemoveColumn = "RemoveColumn";
        public const string RemoveColumnDescription = "RemoveColumnDescription";
        public const string SeriesItemCannotBeTheOnlyFunctionInSeriesGroup = "SeriesItemCannotBeTheOnlyFunctionInSeriesGroup";
        public const string SeriesItemCannotBeTheOnlyItemInSeriesGroup = "SeriesItemCannotBeTheOnlyItemInSeriesGroup";
        public const string ShowColumn = "ShowColumn";
        public const string ShowColumnDescription = "ShowColumnDescription";
        public const string ShowGrouping = "ShowGrouping";
        public const string SortAscending = "SortAscending";
        public const string SortDescending = "SortDescending";
        public const string SummaryFormatStringAverage = "SummaryFormatStringAverage";
        public const string SummaryFormatStringCount = "SummaryFormatStringCount";
        public const string SummaryFormatStringMax = "SummaryFormatStringMax";
        public const string SummaryFormatStringMin = "SummaryFormatStringMin";
        public const string Today = "Today";
        public const string UnfreezeColumn = "UnfreezeColumn";
        public const string UnfreezeColumnDescription = "UnfreezeColumnDescription";
        public const string UpdateFilter = "UpdateFilter";
        public const string UpdateFormatString = "UpdateFormatString";
        public const string UpdateRow = "UpdateRow";
        public const string UpdateRowDescription = "UpdateRowDescription";
        public const string Value = "Value";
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
                // Only three ids give text in this stub, and every other id gives an empty string.
                // Telerik's default provider gives English text for each id it defines.
                default:
                    return string.Empty;
            }
        }
    }
}
