/*
 * Holds application-wide reference data in static fields: the goods-type and container-type lists
 * and the values that name the local data folder. InitializeDataAccess creates a folder under the
 * common documents path and puts its path into both data-access connection strings. InitGoodsType
 * loads the two lists through the business objects and stores a packing-constraint setting in the
 * CSLA local context. The getters return whatever was last loaded or set, which is null until
 * then.
 */
using LoadMaster.BusinessObject;
using LoadMaster.DataAccess;
using LoadMaster.Dto;
using System;
using System.Windows.Forms;

namespace Bootstrap
{
    static internal class ReferenceDataCache
    {
        #region Variable
        private static string _title;
        private static string _version;
        private static GoodsTypeList _go;
        private static ContainerTypeList _ct;
        #endregion

        #region Props
        internal static string Version { get => _version; }

        internal static GoodsTypeList GetGoodsTypeList()
        {
            return _go;
        }

        internal static void SetGoodsTypeList(GoodsTypeList value)
        {
            _go = value;
        }

        internal static ContainerTypeList GetContainerTypeList()
        {
            return _ct;
        }

        internal static void SetContainerTypeList(ContainerTypeList value)
        {
            _ct = value;
        }
        #endregion

        #region Method
        internal static void InitializeDataAccess()
        {
            // The folder is the common-documents path plus "\ObdaRia\<title>_<version>"; with
            // _title and _version never assigned here, both parts come out empty, giving
            // "ObdaRia\_".
            string dataFolder = LoadMaster.Win.AllUsersPath.GetAllUsersFolderPath(LoadMaster.Win.AllUsersPath.SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS) + string.Format("\\ObdaRia\\{0}", _title + "_" + Version);
            if (!System.IO.Directory.Exists(dataFolder))
            {
                // CreateDirectory also creates missing parent folders, so the ObdaRia level need
                // not exist beforehand.
                System.IO.Directory.CreateDirectory(dataFolder);
            }

            // The "{path}" placeholder in each configured connection string is replaced with the
            // data folder; a string without the placeholder passes through unchanged.
            DalFactory.BusinessEntityStr = ConnectionString("cn_LoadMasterEntities").Replace("{path}", dataFolder);
            DalFactory.SubcriptionEntityStr = ConnectionString("cn_SubManageEntities").Replace("{path}", dataFolder);
            DalFactory.UseDatabaseName = false;
        }
        static string ConnectionString(string s)
        {
            // The ConnectionStrings indexer yields null for a name not in the config file, so a
            // missing entry fails with a NullReferenceException on the next line.
            var _cs = System.Configuration.ConfigurationManager.ConnectionStrings[s];
            return _cs.ConnectionString;
        }
        /// <summary>
        /// This is the same value that forms the folder-name prefix in InitializeDataAccess.
        /// </summary>
        internal static string GetAppFolderName()
        {
            return _title;
        }

        internal static void InitGoodsType()
        {
            // Each list is fetched only if the current user may get it; otherwise the field keeps
            // its earlier value (null at first), so callers of the getters must allow for null.
            if (Csla.Rules.BusinessRules.HasPermission(Csla.Rules.AuthorizationActions.GetObject, typeof(GoodsTypeList)))
            {
                _go = GoodsTypeList.GetGoodsTypeList();
            }
            if (Csla.Rules.BusinessRules.HasPermission(Csla.Rules.AuthorizationActions.GetObject, typeof(ContainerTypeList)))
            {
                _ct = ContainerTypeList.GetContainerTypeList();
            }
            // New goods types take their orientation rules from this cache.
            Csla.ApplicationContext.LocalContext[SysConfigItemKeys.PackConstrain.ToString()] = SysConfig.GetSysConfig(SysConfigItemKeys.PackConstrain.ToString()).ConfigValue;
        }
        #endregion
    }
}
