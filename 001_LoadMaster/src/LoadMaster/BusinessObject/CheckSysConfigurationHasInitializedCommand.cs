/*
 * Asks the data layer whether the system configuration has been initialized and returns the answer
 * as a bool. It does this by running a CSLA command through the data portal, and callers use the
 * static factory method.
 */
using Csla;
using LoadMaster.DataAccess;
using System;

namespace LoadMaster.BusinessObject
{
    [Serializable()]
    public class CheckSysConfigurationHasInitializedCommand : CommandBase<CheckSysConfigurationHasInitializedCommand>
    {
        #region Property

        public static readonly PropertyInfo<bool> ResultProperty = RegisterProperty<bool>(c => c.Result);
        public bool Result
        {
            get { return ReadProperty(ResultProperty); }
            private set { LoadProperty(ResultProperty, value); }
        }
        #endregion

        #region Business Method

        #endregion

        #region Constructor
        public CheckSysConfigurationHasInitializedCommand() { }

        #endregion


        #region Factory Method

        public static bool CheckSysConfigurationHasInitialized()
        {
            // DataPortal.Execute hands back the executed command, which may be a serialized copy
            // rather than the instance passed in, so the answer is read from cmd.
            var cmd = DataPortal.Execute(new CheckSysConfigurationHasInitializedCommand());
            return cmd.Result;
        }
        #endregion

        #region Data Access

        protected override void DataPortal_Execute()
        {
            // The manager comes from the factory's default source and is disposed when the block
            // ends, after the provider's answer has been stored in Result.
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                ISysConfigDal dal = dalManager.GetProvider<ISysConfigDal>();
                Result = dal.HasInitialized();
            }
        }

        #endregion
    }
}
