/*
 * Answers whether a loading task with a given id is stored. IsExists puts the id in a new command
 * and runs it through the CSLA data portal. DataPortal_Execute opens a DAL manager, asks the
 * loading-task DAL and stores the answer in Exists. The caller then reads Exists from the command
 * the portal returns.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Whether a loading task with this id is stored.
    /// </summary>
    [Serializable]
    public class LoadingTaskExistsCommand : CommandBase<LoadingTaskExistsCommand>
    {
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public Guid Id
        {
            get { return ReadProperty(IdProperty); }
            private set { LoadProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<bool> ExistsProperty = RegisterProperty<bool>(c => c.Exists);
        public bool Exists
        {
            get { return ReadProperty(ExistsProperty); }
            private set { LoadProperty(ExistsProperty, value); }
        }

        public LoadingTaskExistsCommand() { }

        private LoadingTaskExistsCommand(Guid id)
        {
            Id = id;
        }

        public static bool IsExists(Guid id)
        {
            // Exists is read from the object Execute returns, because a remote portal hands back a
            // copy rather than the instance passed in.
            return DataPortal.Execute(new LoadingTaskExistsCommand(id)).Exists;
        }

        protected override void DataPortal_Execute()
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                Exists = dalManager.GetProvider<ILoadingTaskDal>().Exists(Id);
            }
        }
    }
}
