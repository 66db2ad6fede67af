/*
 * Lists the two rest-layer compute modes, per type and same max layer per type, each paired with
 * its localized label. The constructor is private, so the static factory is the only way to obtain
 * one, and each call builds a new list with the labels current at that time.
 */
using System.Collections.Generic;
using LoadMaster.DataAccess;
using LoadMaster.Localization;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// 剩余层计算模式列表
    /// </summary>
    public class RestLayerComputeModeList:List<RestLayerComputeModeNameValuePair>
    {
        /// <summary>
        /// get RestLayerComputeModeList
        /// </summary>
        /// <returns>RestLayerComputeModeList</returns>
        public static RestLayerComputeModeList GetRestLayerComputeModeList()
        {
            return new RestLayerComputeModeList();
        }

        /// <summary>
        /// constructor
        /// </summary>
        private RestLayerComputeModeList()
        {
            this.Add(new RestLayerComputeModeNameValuePair(ApplicationStrings.PerTypeConstrainMode, RestLayerComputeMode.PerType));
            this.Add(new RestLayerComputeModeNameValuePair(ApplicationStrings.SameMaxLayerConstrainMode, RestLayerComputeMode.SameMaxLayerPerType));
        }
    }
}
