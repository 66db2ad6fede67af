/*
 * Kinds of node in a tree view: a summary, lists and single entries for packing goods, interim
 * boxes, containers and packed units, loading control and solution nodes, and report nodes.
 */
using System.Windows.Forms;
using Telerik.WinControls.UI;
using LoadMaster.Localization;
using LoadMaster.BusinessObject.UserManagement;
using LoadMaster.BusinessObject;
using LoadMaster.Dto;
using LoadMaster.Compute;

namespace LoadMaster.Win
{
    public enum TreeViewNodeType
    {
        Summary,
        PackingGoodsList,
        PackingGoods,
        InterimPackingBoxList,
        PackingContainerList,
        PackingContainer,
        LoadingControl,
        LoadingSulution,
        InterimPackedBoxList,
        PackedUnitList,
        InterimPackedBox,
        PackedUnit,
        /// <summary>
        /// The last five members are report nodes, ending with one covering all reports.
        /// </summary>
        TaskReport,
        InterimPackedBoxListReport,
        PackedUnitListReport,
        PackedUnitReport,
        AllReport,
    }
}
