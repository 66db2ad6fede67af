/*
 * Holds one container type as a CSLA editable child, loaded from and written back to the
 * container-type data provider as a ContainerTypeDto. ContainerTypeList fetches each row through
 * Child_Fetch, and on save CSLA calls Child_Insert, Child_Update or Child_DeleteSelf on each child
 * as its state requires. Child_Create gives a new object an empty name, which the Required
 * attribute rejects, so it starts invalid until named. After each write, the LastChanged value the
 * provider leaves in the DTO becomes the object's timestamp for the next update.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Csla;
using LoadMaster.BusinessObject.Rules;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// A kind of container, platform or pallet of the company: outer and inner sizes (metres),
    /// own weight and load (kilograms), and the allowances of its kind.
    /// </summary>
    [Serializable]
    public class ContainerType : BusinessBase<ContainerType>
    {
        /// <summary>
        /// The setter is private: the id comes only from Child_Create or Child_Fetch, and it is the
        /// key Child_DeleteSelf deletes by.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty = RegisterProperty<Guid>(c => c.ID);
        public Guid ID
        {
            get { return GetProperty(IDProperty); }
            private set { LoadProperty(IDProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        [Required, StringLength(255)]
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        /// <summary>
        /// The third argument of RegisterProperty is the default value, so a type that is never
        /// set, including a new one, is a Container.
        /// </summary>
        public static readonly PropertyInfo<CategoryOfContainer> TypeProperty = RegisterProperty<CategoryOfContainer>(c => c.Type, null, CategoryOfContainer.Container);
        public CategoryOfContainer Type
        {
            get { return GetProperty(TypeProperty); }
            set { SetProperty(TypeProperty, value); }
        }

        public static readonly PropertyInfo<int> ForkliftWaysProperty = RegisterProperty<int>(c => c.ForkliftWays);
        public int ForkliftWays
        {
            get { return GetProperty(ForkliftWaysProperty); }
            set { SetProperty(ForkliftWaysProperty, value); }
        }

        public static readonly PropertyInfo<float> OutXProperty = RegisterProperty<float>(c => c.OutX);
        public float OutX
        {
            get { return GetProperty(OutXProperty); }
            set { SetProperty(OutXProperty, value); }
        }

        public static readonly PropertyInfo<float> OutYProperty = RegisterProperty<float>(c => c.OutY);
        public float OutY
        {
            get { return GetProperty(OutYProperty); }
            set { SetProperty(OutYProperty, value); }
        }

        public static readonly PropertyInfo<float> OutZProperty = RegisterProperty<float>(c => c.OutZ);
        public float OutZ
        {
            get { return GetProperty(OutZProperty); }
            set { SetProperty(OutZProperty, value); }
        }

        public static readonly PropertyInfo<float> WeightProperty = RegisterProperty<float>(c => c.Weight);
        public float Weight
        {
            get { return GetProperty(WeightProperty); }
            set { SetProperty(WeightProperty, value); }
        }

        public static readonly PropertyInfo<float> MaxloadProperty = RegisterProperty<float>(c => c.Maxload);
        [MustGreaterThanZero]
        public float Maxload
        {
            get { return GetProperty(MaxloadProperty); }
            set { SetProperty(MaxloadProperty, value); }
        }

        public static readonly PropertyInfo<float> InnerXProperty = RegisterProperty<float>(c => c.InnerX);
        [MustGreaterThanZero]
        public float InnerX
        {
            get { return GetProperty(InnerXProperty); }
            set { SetProperty(InnerXProperty, value); }
        }

        public static readonly PropertyInfo<float> InnerYProperty = RegisterProperty<float>(c => c.InnerY);
        [MustGreaterThanZero]
        public float InnerY
        {
            get { return GetProperty(InnerYProperty); }
            set { SetProperty(InnerYProperty, value); }
        }

        public static readonly PropertyInfo<float> InnerZProperty = RegisterProperty<float>(c => c.InnerZ);
        [MustGreaterThanZero]
        public float InnerZ
        {
            get { return GetProperty(InnerZProperty); }
            set { SetProperty(InnerZProperty, value); }
        }

        /// <summary>
        /// Stored as ExtendX in the DTO; ExtendSizeZwize likewise maps to ExtendZ.
        /// </summary>
        public static readonly PropertyInfo<float> ExtendSizeXwizeProperty = RegisterProperty<float>(c => c.ExtendSizeXwize);
        public float ExtendSizeXwize
        {
            get { return GetProperty(ExtendSizeXwizeProperty); }
            set { SetProperty(ExtendSizeXwizeProperty, value); }
        }

        public static readonly PropertyInfo<float> ExtendSizeZwizeProperty = RegisterProperty<float>(c => c.ExtendSizeZwize);
        public float ExtendSizeZwize
        {
            get { return GetProperty(ExtendSizeZwizeProperty); }
            set { SetProperty(ExtendSizeZwizeProperty, value); }
        }

        /// <summary>
        /// A new type starts at 1 here (see Child_Create), while the other sizes start at 0.
        /// </summary>
        public static readonly PropertyInfo<float> MaxPackHeightProperty = RegisterProperty<float>(c => c.MaxPackHeight);
        public float MaxPackHeight
        {
            get { return GetProperty(MaxPackHeightProperty); }
            set { SetProperty(MaxPackHeightProperty, value); }
        }

        /// <summary>
        /// The corner sizes are stored as CuboidX, CuboidY and CuboidZ in the DTO.
        /// </summary>
        public static readonly PropertyInfo<float> CornerXProperty = RegisterProperty<float>(c => c.CornerX);
        public float CornerX
        {
            get { return GetProperty(CornerXProperty); }
            set { SetProperty(CornerXProperty, value); }
        }

        public static readonly PropertyInfo<float> CornerYProperty = RegisterProperty<float>(c => c.CornerY);
        public float CornerY
        {
            get { return GetProperty(CornerYProperty); }
            set { SetProperty(CornerYProperty, value); }
        }

        public static readonly PropertyInfo<float> CornerZProperty = RegisterProperty<float>(c => c.CornerZ);
        public float CornerZ
        {
            get { return GetProperty(CornerZProperty); }
            set { SetProperty(CornerZProperty, value); }
        }

        public static readonly PropertyInfo<float> DoorXProperty = RegisterProperty<float>(c => c.DoorX);
        public float DoorX
        {
            get { return GetProperty(DoorXProperty); }
            set { SetProperty(DoorXProperty, value); }
        }

        public static readonly PropertyInfo<float> DoorYProperty = RegisterProperty<float>(c => c.DoorY);
        public float DoorY
        {
            get { return GetProperty(DoorYProperty); }
            set { SetProperty(DoorYProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as HathZ, while HathpaceHeight is stored as HathY.
        /// </summary>
        public static readonly PropertyInfo<float> HathpaceLengthProperty = RegisterProperty<float>(c => c.HathpaceLength);
        public float HathpaceLength
        {
            get { return GetProperty(HathpaceLengthProperty); }
            set { SetProperty(HathpaceLengthProperty, value); }
        }

        public static readonly PropertyInfo<float> HathpaceHeightProperty = RegisterProperty<float>(c => c.HathpaceHeight);
        public float HathpaceHeight
        {
            get { return GetProperty(HathpaceHeightProperty); }
            set { SetProperty(HathpaceHeightProperty, value); }
        }

        /// <summary>
        /// Row version from the store, hidden from bound grids by Browsable(false). Only
        /// Child_Fetch and the writes set it, and insert and update send it back in the DTO.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        [Browsable(false)]
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            private set { LoadProperty(TimeStampProperty, value); }
        }

        /// <summary>
        /// Passes InnerX through SmartUnit.Instance.GetSizeWithFitAccuacy and formats the result
        /// with the current culture; InnerX itself is left unchanged. The Y and Z display
        /// properties do the same for their sizes.
        /// </summary>
        public string DisplayInnerX
        {
            get { return SmartUnit.Instance.GetSizeWithFitAccuacy(InnerX).ToString(); }
        }

        public string DisplayInnerY
        {
            get { return SmartUnit.Instance.GetSizeWithFitAccuacy(InnerY).ToString(); }
        }

        public string DisplayInnerZ
        {
            get { return SmartUnit.Instance.GetSizeWithFitAccuacy(InnerZ).ToString(); }
        }

        /// <summary>
        /// Returns Name, so a new type that Child_Create gave an empty name shows as a blank entry
        /// until it is named.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Makes a child with a fresh Guid; CreateNewChildContainerType takes the same path with an
        /// id the caller chooses.
        /// </summary>
        public static ContainerType NewContainerType()
        {
            return DataPortal.CreateChild<ContainerType>(Guid.NewGuid());
        }

        public static ContainerType CreateNewChildContainerType(Guid id)
        {
            return DataPortal.CreateChild<ContainerType>(id);
        }

        /// <summary>
        /// BypassPropertyChecks sets the values without running per-property authorization or
        /// rules, so CheckRules runs all rules once at the end. Without it, the new object would
        /// show no broken rules until some property was set.
        /// </summary>
        private void Child_Create(Guid id)
        {
            using (BypassPropertyChecks)
            {
                ID = id;
                Name = string.Empty;
                MaxPackHeight = 1f;
            }
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Values are loaded with checks bypassed and, unlike in Child_Create, no rule check
        /// follows. A loaded row therefore shows no broken rules until a property is set.
        /// </summary>
        private void Child_Fetch(ContainerTypeDto data)
        {
            using (BypassPropertyChecks)
            {
                ID = data.Id;
                Name = data.Name;
                Description = data.Description;
                // The enum is cast from the stored int without a range check, so a number with no
                // CategoryOfContainer member is kept as that raw value.
                Type = (CategoryOfContainer)data.Type;
                OutX = data.OutX;
                OutY = data.OutY;
                OutZ = data.OutZ;
                Weight = data.Weight;
                Maxload = data.Maxload;
                InnerX = data.InnerX;
                InnerY = data.InnerY;
                InnerZ = data.InnerZ;
                ExtendSizeXwize = data.ExtendX;
                ExtendSizeZwize = data.ExtendZ;
                MaxPackHeight = data.MaxPackHeight;
                CornerX = data.CuboidX;
                CornerY = data.CuboidY;
                CornerZ = data.CuboidZ;
                DoorX = data.DoorX;
                DoorY = data.DoorY;
                ForkliftWays = data.ForkliftWays;
                // The hatch fields map crosswise: length is read from HathZ and height from HathY,
                // matching ToDtoData.
                HathpaceLength = data.HathZ;
                HathpaceHeight = data.HathY;
                TimeStamp = data.LastChanged;
            }
        }

        /// <summary>
        /// Builds the DTO for inserts and updates and stamps it with the given subscription, so the
        /// row belongs to that company. The DTO's field names differ from the properties (ExtendX,
        /// CuboidX, HathZ and so on), and this mapping must stay the mirror of Child_Fetch, or a
        /// saved value would come back in another property.
        /// </summary>
        private ContainerTypeDto ToDtoData(Guid subscribeId)
        {
            return new ContainerTypeDto
            {
                Id = ID,
                Name = Name,
                Description = Description,
                Type = (int)Type,
                OutX = OutX,
                OutY = OutY,
                OutZ = OutZ,
                Weight = Weight,
                Maxload = Maxload,
                InnerX = InnerX,
                InnerY = InnerY,
                InnerZ = InnerZ,
                ExtendX = ExtendSizeXwize,
                ExtendZ = ExtendSizeZwize,
                MaxPackHeight = MaxPackHeight,
                CuboidX = CornerX,
                CuboidY = CornerY,
                CuboidZ = CornerZ,
                DoorX = DoorX,
                DoorY = DoorY,
                ForkliftWays = ForkliftWays,
                HathZ = HathpaceLength,
                HathY = HathpaceHeight,
                SubscribeID = subscribeId,
                LastChanged = TimeStamp
            };
        }

        private void Child_Insert()
        {
            // The subscription is looked up from the signed-in user's name on each write, so the
            // row goes to the company of whoever saves.
            var dto = ToDtoData(GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name));
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IContainerTypeDal>().Insert(dto);
            }
            // Whatever LastChanged the provider leaves in the DTO becomes the new timestamp, which
            // the next update sends back.
            TimeStamp = dto.LastChanged;
        }

        private void Child_Update()
        {
            var dto = ToDtoData(GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name));
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IContainerTypeDal>().Update(dto);
            }
            TimeStamp = dto.LastChanged;
        }

        /// <summary>
        /// Deletes by ID alone, with no timestamp passed, so no row version takes part in the
        /// delete.
        /// </summary>
        private void Child_DeleteSelf()
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IContainerTypeDal>().Delete(ID);
            }
        }
    }
}
