/*
 * Supplies Traditional Chinese text for the Telerik RadGridView by overriding the grid
 * localization provider's single lookup method. Each known string id is mapped through one switch
 * to a property of the project's generated Resources class, so the wording itself lives in the
 * resource file and this code only routes ids to it. Three ids are answered with empty literals,
 * and any id not listed falls through to an empty string rather than to the base provider. The
 * class holds no fields, so one instance can answer any number of lookups once it is set as the
 * grid's provider.
 */
using LoadMaster.Win;
using LoadMaster.Win.Properties;
using Telerik.WinControls.UI.Localization;


namespace LoadMaster.Win
{
  /// <summary>
  /// Provides Chinese Traditional translations for the RadGridView control.
  /// </summary>
  public class MyTraditionalChineseRadGridLocalizationProvider : RadGridLocalizationProvider
  {
    /// <summary>
    /// Gets the localized string associated with the specified string identifier.
    /// </summary>
    /// <param name="id">The string identifier.</param>
    /// <returns>A localized string.</returns>

    public override string GetLocalizedString(string id)
    {
      // The switch compares ids with ordinal, case-sensitive matching, so "and" or "And" does not
      // hit the "AND" case and yields an empty string. A null id matches no case and also reaches
      // the final return without throwing. Adding an id that is already listed is a compile error,
      // so each id can have only one translation here.
      switch (id)
      {
        // Filter operator names come first; the numeric suffix of each Resources property does not
        // follow the case order, so always edit the property named on the return line, not the one
        // that seems next in sequence.
        case "FilterFunctionContains":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider007;
        case "FilterFunctionDoesNotContain":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider008;
        case "FilterFunctionStartsWith":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider005;
        case "FilterFunctionEndsWith":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider006;
        case "FilterFunctionEqualTo":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider002;
        case "FilterFunctionNotEqualTo":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider009;
        case "FilterFunctionGreaterThan":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider003;
        case "FilterFunctionGreaterThanOrEqualTo":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider010;
        case "FilterFunctionLessThan":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider004;
        case "FilterFunctionLessThanOrEqualTo":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider001;
        // Null and empty checks are separate ids, so each needs its own resource entry;
        // translating one does not cover the other.
        case "FilterFunctionIsNull":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider016;
        case "FilterFunctionIsNotNull":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider011;
        case "FilterFunctionIsEmpty":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider012;
        case "FilterFunctionIsNotEmpty":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider017;
        // Tracing a call: GetLocalizedString("AND") returns the value of
        // Resources.MyTraditionalChineseRadGridLocalizationProvider014, and
        // GetLocalizedString("OR") returns the 013 property.
        case "AND":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider014;
        case "OR":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider013;
        // Count and boolean ids cover the count column indicators and the text shown for true,
        // false and determinate values.
        case "CountColumnHeaderIndicator":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider018;
        case "CountColumnIndicator":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider020;
        case "BooleanFalseString":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider019;
        case "BooleanTrueString":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider015;
        case "BooleanDeterminateString":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider169;
        // Ids from here on cover the data error message and the add, remove, cancel and save
        // commands.
        case "DataError":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider171;
        case "Add":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider176;
        case "Remove":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider173;
        case "Cancel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider177;
        case "SaveChanges":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider172;
        // Group, ungroup, clear and filter commands follow; each id returns its own resource
        // property.
        case "ThisExpression":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider030;
        case "NoResultsFound":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider034;
        case "GroupByThisColumn":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider178;
        case "UngroupThisColumn":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider179;
        case "ClearSorting":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider186;
        case "ClearFilters":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider184;
        case "TotalColumnHeaderIndicator":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider180;
        case "TotalColumnIndicator":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider181;
        case "ApplyFilter":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider183;
        case "Filter":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider188;
        case "Loading":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider200;
        // Ids named as format strings or formats take their pattern from the resource; if that
        // text holds placeholders, changing their count or order changes what ends up in the
        // inserted values.
        case "GroupFooterSumFormatString":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider189;
        // Aggregate captions: average, count, max, min, sum and custom each map to a separate
        // resource property.
        case "AverageFunctionCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider135;
        case "CountFunctionCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider136;
        case "MaxFunctionCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider146;
        case "MinFunctionCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider147;
        case "SumFunctionCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider131;
        case "CustomFunctionCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider162;
        case "TotalFunctionFormat":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider137;
        case "SortAscending":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider187;
        case "SortDescending":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider185;
        case "Group":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider194;
        case "Ungroup":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider190;
        // Group footer ids are separate from the function captions above, so the footer label and
        // the caption for the same aggregate can differ.
        case "GroupFooter_Maximum":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider148;
        case "GroupFooter_Minimum":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider149;
        case "GroupFooter_Average":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider138;
        case "GroupFooter_Count":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider196;
        case "GroupFooter_Custom":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider163;
        case "GroupFooter_Sum":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider197;
        // Filter dialog labels and row, grouping-area and indent texts follow.
        case "FilterOperatorLabel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider024;
        case "AcceptText":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider025;
        case "RowIndent":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider242;
        case "ClearGrouping":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider191;
        case "DragToGroupingLabel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider241;
        case "GroupLabel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider243;
        // Paging texts: next, previous, page, of, the no-data text and the per-page unit each have
        // their own entry.
        case "NextPage":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider210;
        case "Of":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider211;
        case "Page":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider212;
        case "PreviousPage":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider213;
        case "NoDataText":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider214;
        case "RowsCountItemsPerPagerUnit":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider209;
        // Context menu and sort dialog texts follow.
        case "Copy":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider222;
        case "Delete":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider223;
        case "SortDialogSelectFieldMessage":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider227;
        case "SortDialogSelectFieldLabel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider231;
        // The expression editor caption and its function category names are listed here.
        case "UnboundExpressionEditorCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider035;
        case "CategoryBasicFunctions":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider036;
        case "CategoryCompoundFunctions":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider037;
        case "FilterCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider192;
        case "SortDialogCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider232;
        case "SortDialogEmptyFieldCaption":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider233;
        case "SortDialogAscending":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider234;
        case "SortDialogDescending":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider236;
        case "DeleteRow":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider240;
        case "SortDialogSortLabel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider237;
        case "SortDialogThenByLabel":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider238;
        case "SortDialogNoneElement":
          return Resources.MyTraditionalChineseRadGridLocalizationProvider239;
        // These three ids return empty verbatim literals, so a caller receives exactly the same
        // empty text as it would for an unlisted id.
        case "SaveCurrentRow":
          return @"";
        case "ClearAllSorting":
          return @"";
        case "ConditionalFormattingFormatString":
          return @"";
      }

      // Any id without a case, including null and case-mismatched ids, ends here; the base
      // RadGridLocalizationProvider lookup is not called, so an unlisted id never gets the base
      // class's text.
      return string.Empty;
    }
  }
}
