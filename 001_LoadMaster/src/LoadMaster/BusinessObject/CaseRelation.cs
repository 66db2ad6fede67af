/*
 * Links two goods types by their ids as a CSLA editable object. CreateNewCaseRelation makes it
 * through the data portal, the caller sets both refs, and saving runs DataPortal_Insert, which
 * writes one row through the case-relation data provider.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Records that goods of one type (the under case) are packed in cases of another (the up
    /// case).
    /// </summary>
    [Serializable]
    public class CaseRelation : BusinessBase<CaseRelation>
    {
        public static readonly PropertyInfo<Guid> UpCaseRefProperty = RegisterProperty<Guid>(c => c.UpCaseRef);
        public Guid UpCaseRef
        {
            get { return GetProperty(UpCaseRefProperty); }
            set { SetProperty(UpCaseRefProperty, value); }
        }

        public static readonly PropertyInfo<Guid> UnderCaseRefProperty = RegisterProperty<Guid>(c => c.UnderCaseRef);
        public Guid UnderCaseRef
        {
            get { return GetProperty(UnderCaseRefProperty); }
            set { SetProperty(UnderCaseRefProperty, value); }
        }

        public static CaseRelation CreateNewCaseRelation()
        {
            return DataPortal.Create<CaseRelation>();
        }

        /// <summary>
        /// Both ids are written as they stand, so a ref that was never set goes to the store as
        /// Guid.Empty.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ICaseRelationDal>().Insert(new CaseRelationDto { UpcaseRef = UpCaseRef, UndercaseRef = UnderCaseRef });
            }
        }
    }
}
