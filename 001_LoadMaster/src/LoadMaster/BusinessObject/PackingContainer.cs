/*
 * Holds one container, platform or pallet that a task may load into, as a CSLA child object with
 * its outer, inner and special sizes, stock quantity and stage. It is created empty with a given
 * Guid, copied from a ContainerType, or fetched from a PackingContainerDto. Child_Insert and
 * Child_Update take the LoadingTask and write a DTO under the task's ID, and Child_DeleteSelf
 * removes the row by ID. ToContainer turns the stored values into the planning engine's container
 * class chosen by Type.
 */
using System;

using Csla;
using LoadMaster.Compute.BaseType;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// A container, platform or pallet kind that a task may use, with the number in stock, for
    /// the final stage (LoadStage 0) or the interim stage (1).
    /// </summary>
    [Serializable]
    public class PackingContainer : BusinessBase<PackingContainer>
    {
        /// <summary>
        /// ID is set only in Child_Create and Child_Fetch and is the key Child_DeleteSelf deletes
        /// by. ToContainer passes it as both the first and the third constructor argument.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty = RegisterProperty<Guid>(c => c.ID);
        public Guid ID
        {
            get { return GetProperty(IDProperty); }
            private set { LoadProperty(IDProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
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
        /// The third RegisterProperty argument is the default, so a new container counts as 1 in
        /// stock until changed. ToContainer copies this count onto the engine container.
        /// </summary>
        public static readonly PropertyInfo<int> QuantityProperty = RegisterProperty<int>(c => c.Quantity, null, 1);
        public int Quantity
        {
            get { return GetProperty(QuantityProperty); }
            set { SetProperty(QuantityProperty, value); }
        }

        public static readonly PropertyInfo<int> LoadStageProperty = RegisterProperty<int>(c => c.LoadStage);
        public int LoadStage
        {
            get { return GetProperty(LoadStageProperty); }
            set { SetProperty(LoadStageProperty, value); }
        }

        /// <summary>
        /// Type starts as CategoryOfContainer.Container, which falls to the box branch of
        /// ToContainer. The DTO's Category stores it as its int value.
        /// </summary>
        public static readonly PropertyInfo<CategoryOfContainer> TypeProperty = RegisterProperty<CategoryOfContainer>(c => c.Type, null, CategoryOfContainer.Container);
        public CategoryOfContainer Type
        {
            get { return GetProperty(TypeProperty); }
            set { SetProperty(TypeProperty, value); }
        }

        public static readonly PropertyInfo<float> CostProperty = RegisterProperty<float>(c => c.Cost);
        public float Cost
        {
            get { return GetProperty(CostProperty); }
            set { SetProperty(CostProperty, value); }
        }

        /// <summary>
        /// XSave, YSave and ZSave are passed to the platform, rail car and box containers in Z, X,
        /// Y order. CreateNewPackingContainer does not copy them, so a copied container keeps them
        /// at 0.
        /// </summary>
        public static readonly PropertyInfo<float> XSaveProperty = RegisterProperty<float>(c => c.XSave);
        public float XSave
        {
            get { return GetProperty(XSaveProperty); }
            set { SetProperty(XSaveProperty, value); }
        }

        public static readonly PropertyInfo<float> YSaveProperty = RegisterProperty<float>(c => c.YSave);
        public float YSave
        {
            get { return GetProperty(YSaveProperty); }
            set { SetProperty(YSaveProperty, value); }
        }

        public static readonly PropertyInfo<float> ZSaveProperty = RegisterProperty<float>(c => c.ZSave);
        public float ZSave
        {
            get { return GetProperty(ZSaveProperty); }
            set { SetProperty(ZSaveProperty, value); }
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
        public float Maxload
        {
            get { return GetProperty(MaxloadProperty); }
            set { SetProperty(MaxloadProperty, value); }
        }

        public static readonly PropertyInfo<float> InnerXProperty = RegisterProperty<float>(c => c.InnerX);
        public float InnerX
        {
            get { return GetProperty(InnerXProperty); }
            set { SetProperty(InnerXProperty, value); }
        }

        public static readonly PropertyInfo<float> InnerYProperty = RegisterProperty<float>(c => c.InnerY);
        public float InnerY
        {
            get { return GetProperty(InnerYProperty); }
            set { SetProperty(InnerYProperty, value); }
        }

        public static readonly PropertyInfo<float> InnerZProperty = RegisterProperty<float>(c => c.InnerZ);
        public float InnerZ
        {
            get { return GetProperty(InnerZProperty); }
            set { SetProperty(InnerZProperty, value); }
        }

        /// <summary>
        /// ExtendSizeXwize, ExtendSizeZwize, MaxPackHeight and ForkliftWays are used only by the
        /// pallet branch of ToContainer. The DTO stores the two extend sizes as ExtendSizeX and
        /// ExtendSizeZ.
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

        public static readonly PropertyInfo<float> MaxPackHeightProperty = RegisterProperty<float>(c => c.MaxPackHeight);
        public float MaxPackHeight
        {
            get { return GetProperty(MaxPackHeightProperty); }
            set { SetProperty(MaxPackHeightProperty, value); }
        }

        public static readonly PropertyInfo<int> ForkliftWaysProperty = RegisterProperty<int>(c => c.ForkliftWays);
        public int ForkliftWays
        {
            get { return GetProperty(ForkliftWaysProperty); }
            set { SetProperty(ForkliftWaysProperty, value); }
        }

        /// <summary>
        /// The three corner sizes are used only by the box branch of ToContainer and are stored as
        /// the DTO's CornerCuboidXSize, CornerCuboidYSize and CornerCuboidZSize.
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

        /// <summary>
        /// DoorX and DoorY are used only by the rail car branch of ToContainer.
        /// </summary>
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
        /// The hatch length and height are used only by the high-low platform branch. They are
        /// stored in the DTO's HathZ and HathY, which can be null when read back.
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
        /// The row stamp comes from the DTO's LastChanged on fetch and is taken again from the DTO
        /// after each insert and update. The private setter means only these data methods change
        /// it.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            private set { LoadProperty(TimeStampProperty, value); }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Runs Child_Create through the data portal with this id and returns the new child object.
        /// </summary>
        public static PackingContainer CreateNewPackingContainer(Guid id)
        {
            return DataPortal.CreateChild<PackingContainer>(id);
        }

        /// <summary>
        /// A container of this kind for the stage, with the kind's values.
        /// </summary>
        public static PackingContainer CreateNewPackingContainer(ContainerType containerType, int loadStage)
        {
            // The copy gets a freshly generated Guid as its ID.
            PackingContainer container = CreateNewPackingContainer(Guid.NewGuid());
            // Property checks are bypassed while copying, so rules and authorization do not run on
            // each assignment. Rules last ran in Child_Create, before these values were set. Cost,
            // the three Save values and Quantity are not copied, so they stay at 0, 0 and 1.
            using (container.BypassPropertyChecks)
            {
                container.Name = containerType.Name;
                container.Description = containerType.Description;
                container.LoadStage = loadStage;
                container.Type = containerType.Type;
                container.OutX = containerType.OutX;
                container.OutY = containerType.OutY;
                container.OutZ = containerType.OutZ;
                container.Weight = containerType.Weight;
                container.Maxload = containerType.Maxload;
                container.InnerX = containerType.InnerX;
                container.InnerY = containerType.InnerY;
                container.InnerZ = containerType.InnerZ;
                container.ExtendSizeXwize = containerType.ExtendSizeXwize;
                container.ExtendSizeZwize = containerType.ExtendSizeZwize;
                container.MaxPackHeight = containerType.MaxPackHeight;
                container.ForkliftWays = containerType.ForkliftWays;
                container.CornerX = containerType.CornerX;
                container.CornerY = containerType.CornerY;
                container.CornerZ = containerType.CornerZ;
                container.DoorX = containerType.DoorX;
                container.DoorY = containerType.DoorY;
                container.HathpaceLength = containerType.HathpaceLength;
                container.HathpaceHeight = containerType.HathpaceHeight;
            }
            return container;
        }

        /// <summary>
        /// The container as the planning engine takes it: a pallet, a high-low platform, a rail
        /// car or a box, with the stock as its quantity. A container type holds no wrapping, so a
        /// pallet's unit loads get none.
        /// </summary>
        public Container ToContainer()
        {
            // Every branch passes ID, Name, ID and Cost, then the outer sizes in Z, X, Y order,
            // then Weight and Maxload. After that come the values its kind needs, with inner and
            // Save sizes also in Z, X, Y order.
            Container container;
            switch (Type)
            {
                // A pallet takes its extend sizes, MaxPackHeight and ForkliftWays instead of inner
                // sizes.
                case CategoryOfContainer.FlatPallet:
                    container = new PalletContainer(ID, Name, ID, Cost, OutZ, OutX, OutY, Weight, Maxload,
                        ExtendSizeZwize, ExtendSizeXwize, MaxPackHeight, 0f, ForkliftWays);
                    break;
                // A high-low platform takes its inner and Save sizes, then its hatch length and
                // height.
                case CategoryOfContainer.Flatform:
                    container = new HighLowPlatformContainer(ID, Name, ID, Cost, OutZ, OutX, OutY, Weight, Maxload,
                        InnerZ, InnerX, InnerY, ZSave, XSave, YSave, HathpaceLength, HathpaceHeight);
                    break;
                // A rail car takes its inner and Save sizes, then its door X and Y.
                case CategoryOfContainer.RailCar:
                    container = new RailcarContainer(ID, Name, ID, Cost, OutZ, OutX, OutY, Weight, Maxload,
                        InnerZ, InnerX, InnerY, ZSave, XSave, YSave, DoorX, DoorY);
                    break;
                // Container, and any category value not listed above, becomes a box that takes the
                // corner sizes.
                default:
                    container = new BoxContainer(ID, Name, ID, Cost, OutZ, OutX, OutY, Weight, Maxload,
                        InnerZ, InnerX, InnerY, ZSave, XSave, YSave, CornerX, CornerY, CornerZ);
                    break;
            }
            // Quantity and Category are set after construction for every branch. Category holds
            // the enum's int value, the same number stored in the DTO.
            container.Quantity = Quantity;
            container.Category = (int)Type;
            return container;
        }

        /// <summary>
        /// The ID is loaded without checks, then all rules run once, so a blank container reports
        /// its broken rules from the start.
        /// </summary>
        private void Child_Create(Guid id)
        {
            using (BypassPropertyChecks)
            {
                ID = id;
            }
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Copies a fetched DTO into the properties with checks bypassed. The DTO uses other names:
        /// ContainerName, MaxLoad, ExtendSizeX and ExtendSizeZ, CornerCuboid sizes, HathZ and
        /// HathY, and LastChanged.
        /// </summary>
        private void Child_Fetch(PackingContainerDto data)
        {
            using (BypassPropertyChecks)
            {
                ID = data.ID;
                // The int Category is cast to the enum with no range check. A number outside the
                // enum gives an undefined value, which ToContainer builds as a box.
                Type = (CategoryOfContainer)data.Category;
                Name = data.ContainerName;
                Description = data.Description;
                Quantity = data.Quantity;
                LoadStage = data.LoadStage;
                Cost = data.Cost;
                XSave = data.XSave;
                YSave = data.YSave;
                ZSave = data.ZSave;
                OutX = data.OutX;
                OutY = data.OutY;
                OutZ = data.OutZ;
                Weight = data.Weight;
                Maxload = data.MaxLoad;
                InnerX = data.InnerX;
                InnerY = data.InnerY;
                InnerZ = data.InnerZ;
                ExtendSizeXwize = data.ExtendSizeX;
                ExtendSizeZwize = data.ExtendSizeZ;
                MaxPackHeight = data.MaxPackHeight;
                ForkliftWays = data.ForkliftWays;
                CornerX = data.CornerCuboidXSize;
                CornerY = data.CornerCuboidYSize;
                CornerZ = data.CornerCuboidZSize;
                DoorX = data.DoorX;
                DoorY = data.DoorY;
                // Null hatch values become 0. For example, a row with HathZ null and HathY 2.5
                // gives HathpaceLength 0 and HathpaceHeight 2.5.
                HathpaceLength = data.HathZ.GetValueOrDefault();
                HathpaceHeight = data.HathY.GetValueOrDefault();
                TimeStamp = data.LastChanged;
            }
        }

        /// <summary>
        /// TaskRef comes from the caller, not from this object, so the row is stored under
        /// whichever task ID is passed in. HathZ and HathY are always filled, with 0 rather than
        /// null when unset.
        /// </summary>
        private PackingContainerDto ToDtoData(Guid taskRef)
        {
            return new PackingContainerDto
            {
                TaskRef = taskRef,
                ID = ID,
                Category = (int)Type,
                ContainerName = Name,
                Description = Description,
                Quantity = Quantity,
                LoadStage = LoadStage,
                Cost = Cost,
                XSave = XSave,
                YSave = YSave,
                ZSave = ZSave,
                OutX = OutX,
                OutY = OutY,
                OutZ = OutZ,
                Weight = Weight,
                MaxLoad = Maxload,
                InnerX = InnerX,
                InnerY = InnerY,
                InnerZ = InnerZ,
                ExtendSizeX = ExtendSizeXwize,
                ExtendSizeZ = ExtendSizeZwize,
                MaxPackHeight = MaxPackHeight,
                ForkliftWays = ForkliftWays,
                CornerCuboidXSize = CornerX,
                CornerCuboidYSize = CornerY,
                CornerCuboidZSize = CornerZ,
                DoorX = DoorX,
                DoorY = DoorY,
                HathZ = HathpaceLength,
                HathY = HathpaceHeight,
                LastChanged = TimeStamp
            };
        }

        /// <summary>
        /// Inserts the row under the task's ID. TimeStamp is then read from the DTO, so the object
        /// holds whatever LastChanged the insert left on it.
        /// </summary>
        private void Child_Insert(LoadingTask task)
        {
            PackingContainerDto dto = ToDtoData(task.ID);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IPackingContainerDal>().Insert(dto);
            }
            TimeStamp = dto.LastChanged;
        }

        /// <summary>
        /// Same flow as Child_Insert through Update. Refreshing TimeStamp from the DTO means the
        /// next update sends the stamp left after this one.
        /// </summary>
        private void Child_Update(LoadingTask task)
        {
            PackingContainerDto dto = ToDtoData(task.ID);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IPackingContainerDal>().Update(dto);
            }
            TimeStamp = dto.LastChanged;
        }

        /// <summary>
        /// Deletes by the container's own ID; the task argument is not used.
        /// </summary>
        private void Child_DeleteSelf(LoadingTask task)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IPackingContainerDal>().Delete(ID);
            }
        }
    }
}
