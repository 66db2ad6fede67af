/*
 * Represents one configuration entry, identified by a string key, whose value can be any object;
 * it is stored as JSON text together with the value's assembly-qualified type name. The static
 * factory methods go through the CSLA data portal, which calls the matching DataPortal_ method to
 * create, fetch, insert, update or delete. Each data method gets an ISysConfigDal from a DAL
 * manager that is disposed when the method ends. Fetching rebuilds the value in its original
 * runtime type from the stored type name, and saves carry the row's LastChanged stamp in
 * TimeStamp.
 */
using System;
using Csla;
using LoadMaster.DataAccess;
using Newtonsoft.Json;
using System.ComponentModel;

namespace LoadMaster.BusinessObject
{
    [Serializable]
    public class SysConfig : BusinessBase<SysConfig>
    {
        /// <summary>
        /// Set only from the data layer, on fetch or after insert; it is the key that update and
        /// delete send to the store.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        public int Id
        {
            get { return GetProperty(IdProperty); }
            private set { LoadProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<string> ConfigKeyProperty = RegisterProperty<string>(c => c.ConfigKey);
        public string ConfigKey
        {
            get { return GetProperty(ConfigKeyProperty); }
            private set { LoadProperty(ConfigKeyProperty, value); }
        }

        /// <summary>
        /// Any runtime type can be held here, but it is persisted only as far as it survives a JSON
        /// serialize and deserialize round trip.
        /// </summary>
        public static readonly PropertyInfo<Object> ConfigValueProperty = RegisterProperty<Object>(c => c.ConfigValue);
        public Object ConfigValue
        {
            get { return GetProperty(ConfigValueProperty); }
            set { SetProperty(ConfigValueProperty, value); }
        }

        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        /// <summary>
        /// Hidden from property grids and IntelliSense, since it only carries the stored row's
        /// LastChanged value between fetch and save.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            set { SetProperty(TimeStampProperty, value); }
        }

        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SysConfig NewSysConfig(string configKey)
        {
            // Routes to DataPortal_Create, so the new object holds only the key until ConfigValue
            // and Description are set and it is saved.
            return DataPortal.Create<SysConfig>(configKey);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SysConfig GetSysConfig(string configKey)
        {
            return DataPortal.Fetch<SysConfig>(configKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GetSysConfigAsync(string configKey, EventHandler<DataPortalResult<SysConfig>> handler)
        {
            // Same fetch as GetSysConfig, but the result or error arrives through the handler
            // instead of a return value.
            DataPortal.BeginFetch<SysConfig>(configKey, handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DeleteSysConfig(string configKey)
        {
            // Takes two data portal trips: a fetch by key to learn the numeric Id, then a delete
            // that the portal routes to DataPortal_Delete(int).
            DataPortal.Delete<SysConfig>(GetSysConfig(configKey).Id);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void DataPortal_Create(string key)
        {
            // BypassPropertyChecks lets the private setters load values without running rules or
            // authorization during creation.
            using (BypassPropertyChecks)
            {
                ConfigKey = key;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataPortal_Fetch(string key)
        {
            using (var dalManager = DalFactory.GetManager())
            {
                var cmd = dalManager.GetProvider<ISysConfigDal>();
                var sysConfigDto = cmd.Fetch(key);
                using (BypassPropertyChecks)
                {
                    Id = sysConfigDto.ID;
                    ConfigKey = sysConfigDto.ConfigKey;
                    Description = sysConfigDto.Description;
                    TimeStamp = sysConfigDto.LastChanged;
                    // The stored type name turns the JSON back into the original type; for
                    // example, an int 5 is saved as the text "5" with the System.Int32 name and
                    // fetched again as the int 5.
                    var t = Type.GetType(sysConfigDto.DataType);
                    ConfigValue = JsonConvert.DeserializeObject(sysConfigDto.ConfigVal, t);

                }

            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void DataPortal_Insert()
        {
            using (var dalManager = DalFactory.GetManager())
            {
                var cmd = dalManager.GetProvider<ISysConfigDal>();
                var dto = new SysConfigDto()
                {
                    ID = Id,
                    ConfigKey = ConfigKey,
                    ConfigVal = JsonConvert.SerializeObject(ConfigValue),
                    DataType = ConfigValue.GetType().AssemblyQualifiedName,
                    Description = Description,
                };
                cmd.Insert(dto);
                // Keeps the id and the stamp set by the insert, so a later update or delete on
                // this object finds the row.
                Id = dto.ID;
                TimeStamp = dto.LastChanged;
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void DataPortal_Update()
        {
            using (var dalManager = DalFactory.GetManager())
            {
                var cmd = dalManager.GetProvider<ISysConfigDal>();
                using (BypassPropertyChecks)
                {
                    // The current TimeStamp goes out as LastChanged, and the stamp the update sets
                    // on the dto is kept afterwards.
                    var dto = new SysConfigDto()
                    {
                        ID = Id,
                        ConfigKey = ConfigKey,
                        ConfigVal = JsonConvert.SerializeObject(ConfigValue),
                        Description = Description,
                        DataType = ConfigValue.GetType().AssemblyQualifiedName,
                        LastChanged = TimeStamp
                    };
                    cmd.Update(dto);
                    TimeStamp = dto.LastChanged;
                }
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void DataPortal_DeleteSelf()
        {
            // ReadProperty gets the Id directly, without the authorization check that GetProperty
            // runs.
            DataPortal_Delete(ReadProperty(IdProperty));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataPortal_Delete(int id)
        {
            using (var dalManager = DalFactory.GetManager())
            {
                var cmd = dalManager.GetProvider<ISysConfigDal>();
                // Removes the row by numeric Id, not by key; the object's own state is left
                // unchanged here.
                cmd.Delete(id);
            }
        }
    }
}
