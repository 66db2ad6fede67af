/*
 * Builds a fixed list of the three pile modes, each paired with its localized label, in the order
 * free combination, same goods type, same flat dimension. The static factory and the public
 * constructor give the same result.
 */
using System.Collections.Generic;
using LoadMaster.DataAccess;
using LoadMaster.Localization;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// 码垛模式列表
    /// </summary>
    public class PileModeList : List<PlieModeNameValuePair>
    {
        /// <summary>
        /// get PileModeList
        /// </summary>
        /// <returns>PileModeList</returns>
        public static PileModeList GetPileModeList()
        {
            // Each call builds a new list, so the labels are whatever the localized strings return
            // at the time of the call.
            return new PileModeList();
        }

        /// <summary>
        /// constructor
        /// </summary>
        public PileModeList()
        {
            this.Add(new PlieModeNameValuePair(ApplicationStrings.FreeCombine, PileMode.FreeCombine));
            this.Add(new PlieModeNameValuePair(ApplicationStrings.SameGoodsTypeTogether, PileMode.SameGoodsType));
            this.Add(new PlieModeNameValuePair(ApplicationStrings.OnlyPileSameFlatDimentionGoods, PileMode.SameFlatDimension));
        }
    }
}
