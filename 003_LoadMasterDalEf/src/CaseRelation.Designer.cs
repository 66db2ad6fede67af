using System;
using System.Data.EntityClient;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LoadMaster.DalEf
{
    [EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="CaseRelation")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class CaseRelation : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new CaseRelation object.
        /// </summary>
        /// <param name="upcaseRef">Initial value of the UpcaseRef property.</param>
        /// <param name="undercaseRef">Initial value of the UndercaseRef property.</param>
        public static CaseRelation CreateCaseRelation(global::System.Guid upcaseRef, global::System.Guid undercaseRef)
        {
            CaseRelation caseRelation = new CaseRelation();
            caseRelation.UpcaseRef = upcaseRef;
            caseRelation.UndercaseRef = undercaseRef;
            return caseRelation;
        }

        #endregion

        #region Primitive Properties
        private global::System.Guid _UpcaseRef;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid UpcaseRef
        {
            get
            {
                return _UpcaseRef;
            }
            set
            {
                if (_UpcaseRef != value)
                {
                    this.ReportPropertyChanging("UpcaseRef");
                    _UpcaseRef = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("UpcaseRef");
                }
            }
        }
        private global::System.Guid _UndercaseRef;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid UndercaseRef
        {
            get
            {
                return _UndercaseRef;
            }
            set
            {
                if (_UndercaseRef != value)
                {
                    this.ReportPropertyChanging("UndercaseRef");
                    _UndercaseRef = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("UndercaseRef");
                }
            }
        }

        #endregion

    
    }
}
