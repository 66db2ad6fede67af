/*
 * Models one packed unit of a loading plan as a CSLA business object that keeps its own copy of
 * its container's sizes and owns a child list of load blocks. It can be made or loaded as a root
 * through the data portal, or as a child of a task; both paths share Child_Create and Child_Fetch.
 * Saving maps every field into a PackedUnitDto, writes the unit's row through the packed-unit DAL,
 * then saves the blocks. ContainerType rebuilds a container object from the copied fields and
 * caches it until a property changes, while the totals and the corner blocks are computed on each
 * read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// One packed container, pallet or platform of a plan (Quantity of them loaded alike), with
    /// the container's sizes and its blocks. A unit belongs to a task's plan, or stands on its own
    /// (a root unit).
    /// </summary>
    [Serializable]
    public class PackedUnit : BusinessBase<PackedUnit>
    {
        /// <summary>
        /// Set only at creation or fetch; the DAL reads, writes and deletes the row by this id.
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

        public static readonly PropertyInfo<int> LoadStageProperty = RegisterProperty<int>(c => c.LoadStage);
        public int LoadStage
        {
            get { return GetProperty(LoadStageProperty); }
            set { SetProperty(LoadStageProperty, value); }
        }

        /// <summary>
        /// Defaults to 1 for a new unit; GWeightKg and GQuantity sum the blocks of one unit and do
        /// not multiply by it.
        /// </summary>
        public static readonly PropertyInfo<int> QuantityProperty = RegisterProperty<int>(c => c.Quantity, null, 1);
        public int Quantity
        {
            get { return GetProperty(QuantityProperty); }
            set { SetProperty(QuantityProperty, value); }
        }

        public static readonly PropertyInfo<int> SequenceNumberProperty = RegisterProperty<int>(c => c.SequenceNumber);
        public int SequenceNumber
        {
            get { return GetProperty(SequenceNumberProperty); }
            set { SetProperty(SequenceNumberProperty, value); }
        }

        /// <summary>
        /// The unit's own outer sizes, stored as OutX/Y/Z; the container's outer sizes are kept
        /// apart in ContainerOutX/Y/Z.
        /// </summary>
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

        /// <summary>
        /// From here to HathY the fields copy the values of the container the unit was packed in,
        /// so the unit carries its own copy of the sizes, and ContainerType rebuilds a container
        /// object from them.
        /// </summary>
        public static readonly PropertyInfo<string> ContainerNameProperty = RegisterProperty<string>(c => c.ContainerName);
        public string ContainerName
        {
            get { return GetProperty(ContainerNameProperty); }
            set { SetProperty(ContainerNameProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO's Category field and cast to CategoryOfContainer with no range check,
        /// so an unknown number gives an unnamed enum value.
        /// </summary>
        public static readonly PropertyInfo<int> CTypeProperty = RegisterProperty<int>(c => c.CType);
        public int CType
        {
            get { return GetProperty(CTypeProperty); }
            set { SetProperty(CTypeProperty, value); }
        }

        public static readonly PropertyInfo<float> ContainerOutXProperty = RegisterProperty<float>(c => c.ContainerOutX);
        public float ContainerOutX
        {
            get { return GetProperty(ContainerOutXProperty); }
            set { SetProperty(ContainerOutXProperty, value); }
        }

        public static readonly PropertyInfo<float> ContainerOutYProperty = RegisterProperty<float>(c => c.ContainerOutY);
        public float ContainerOutY
        {
            get { return GetProperty(ContainerOutYProperty); }
            set { SetProperty(ContainerOutYProperty, value); }
        }

        public static readonly PropertyInfo<float> ContainerOutZProperty = RegisterProperty<float>(c => c.ContainerOutZ);
        public float ContainerOutZ
        {
            get { return GetProperty(ContainerOutZProperty); }
            set { SetProperty(ContainerOutZProperty, value); }
        }

        public static readonly PropertyInfo<float> ContainerWeightProperty = RegisterProperty<float>(c => c.ContainerWeight);
        public float ContainerWeight
        {
            get { return GetProperty(ContainerWeightProperty); }
            set { SetProperty(ContainerWeightProperty, value); }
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
        /// ExtendX and ExtendZ map to the DTO's ExtendSizeX/Z and to ContainerType's
        /// ExtendSizeXwize/Zwize.
        /// </summary>
        public static readonly PropertyInfo<float> ExtendXProperty = RegisterProperty<float>(c => c.ExtendX);
        public float ExtendX
        {
            get { return GetProperty(ExtendXProperty); }
            set { SetProperty(ExtendXProperty, value); }
        }

        public static readonly PropertyInfo<float> ExtendZProperty = RegisterProperty<float>(c => c.ExtendZ);
        public float ExtendZ
        {
            get { return GetProperty(ExtendZProperty); }
            set { SetProperty(ExtendZProperty, value); }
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
        /// Corner sizes; PreOccupiedBlocks makes blocks only when all three exceed 0.0001.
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
        /// HathZ and HathY go to ContainerType as HathpaceLength and HathpaceHeight.
        /// </summary>
        public static readonly PropertyInfo<float> HathZProperty = RegisterProperty<float>(c => c.HathZ);
        public float HathZ
        {
            get { return GetProperty(HathZProperty); }
            set { SetProperty(HathZProperty, value); }
        }

        public static readonly PropertyInfo<float> HathYProperty = RegisterProperty<float>(c => c.HathY);
        public float HathY
        {
            get { return GetProperty(HathYProperty); }
            set { SetProperty(HathYProperty, value); }
        }

        /// <summary>
        /// Used as the id of the ContainerType built below; the DTO holds it as nullable, and a
        /// missing value is read back as Guid.Empty.
        /// </summary>
        public static readonly PropertyInfo<Guid> PcIDProperty = RegisterProperty<Guid>(c => c.PcID);
        public Guid PcID
        {
            get { return GetProperty(PcIDProperty); }
            set { SetProperty(PcIDProperty, value); }
        }

        /// <summary>
        /// Set only from the DAL's LastChanged on fetch, insert and update, and sent back with
        /// every DTO.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            private set { LoadProperty(TimeStampProperty, value); }
        }

        /// <summary>
        /// Registered as a child, so changes in the blocks make the unit dirty though not
        /// self-dirty, and the blocks are saved through UpdateChildren.
        /// </summary>
        public static readonly PropertyInfo<LoadBlockList> LoadBlocksProperty = RegisterProperty<LoadBlockList>(c => c.LoadBlocks, RelationshipTypes.Child);
        public LoadBlockList LoadBlocks
        {
            get { return GetProperty(LoadBlocksProperty); }
            private set { LoadProperty(LoadBlocksProperty, value); }
        }

        /// <summary>
        /// The image of the whole unit, for reports.
        /// </summary>
        [Browsable(false)]
        public string GlobalImage { get; set; }

        /// <summary>
        /// The weight of the goods in the unit.
        /// </summary>
        public float GWeightKg
        {
            // Sums Weight over all blocks and gives 0 for an empty list; blocks of 120.5 and 80
            // give 200.5.
            get { return LoadBlocks.Sum(b => b.Weight); }
        }

        /// <summary>
        /// The number of goods in the unit.
        /// </summary>
        public int GQuantity
        {
            // Sums GoodsNumber over the blocks, so blocks of 12 and 30 goods give 42.
            get { return LoadBlocks.Sum(b => b.GoodsNumber); }
        }

        /// <summary>
        /// The container kind the unit was packed in, made from the unit's container values.
        /// </summary>
        public ContainerType ContainerType
        {
            get
            {
                // The built object is cached and reused until a property change clears it.
                if (_containerType != null)
                {
                    return _containerType;
                }
                // Each value is copied here once, so edits to the returned object do not flow back
                // into the unit.
                ContainerType type = ContainerType.CreateNewChildContainerType(PcID);
                type.Name = ContainerName;
                type.Type = (CategoryOfContainer)CType;
                type.OutX = ContainerOutX;
                type.OutY = ContainerOutY;
                type.OutZ = ContainerOutZ;
                type.Weight = ContainerWeight;
                type.Maxload = Maxload;
                type.InnerX = InnerX;
                type.InnerY = InnerY;
                type.InnerZ = InnerZ;
                type.ExtendSizeXwize = ExtendX;
                type.ExtendSizeZwize = ExtendZ;
                type.MaxPackHeight = MaxPackHeight;
                type.ForkliftWays = ForkliftWays;
                type.CornerX = CornerX;
                type.CornerY = CornerY;
                type.CornerZ = CornerZ;
                type.DoorX = DoorX;
                type.DoorY = DoorY;
                type.HathpaceLength = HathZ;
                type.HathpaceHeight = HathY;
                _containerType = type;
                return type;
            }
        }

        /// <summary>
        /// Not serialized, so a copy made by serialization starts with no cached object and builds
        /// one on first read.
        /// </summary>
        [NonSerialized]
        private ContainerType _containerType;

        protected override void OnPropertyChanged(string propertyName)
        {
            // Cleared before the event is raised, so a handler that reads ContainerType in
            // response sees the new values.
            _containerType = null;
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// The corners of a box container that may not be loaded, as blocks: one at each side of
        /// the top front edge.
        /// </summary>
        public IEnumerable<LoadBlock> PreOccupiedBlocks
        {
            get
            {
                var blocks = new List<LoadBlock>();
                // A corner size of 0.0001 or less in any direction counts as no corners, and an
                // empty list is returned.
                if (CornerX > 0.0001f && CornerY > 0.0001f && CornerZ > 0.0001f)
                {
                    // Two corners across the width: with InnerX 230 and CornerX 20, they start at
                    // x 0 and x 210.
                    foreach (float x in new[] { 0f, InnerX - CornerX })
                    {
                        LoadBlock corner = LoadBlock.CreateLoadBlock();
                        corner.GWidth = CornerX;
                        corner.GHeight = CornerY;
                        corner.GLength = CornerZ;
                        corner.XPos = x;
                        // Puts the block against the roof: InnerY 240 and CornerY 15 give YPos
                        // 225; ZPos is left as CreateLoadBlock makes it.
                        corner.YPos = InnerY - CornerY;
                        blocks.Add(corner);
                    }
                }
                // A new list and new blocks are built on each read, so edits to them are lost.
                return blocks;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Creates a root unit not tied to a task; saved on its own, it goes through
        /// DataPortal_Insert and is stored with a null task reference.
        /// </summary>
        public static PackedUnit NewRootPackedUnit(Guid id)
        {
            return DataPortal.Create<PackedUnit>(id);
        }

        /// <summary>
        /// Loads a root unit and its blocks by id through DataPortal_Fetch.
        /// </summary>
        public static PackedUnit GetPackedUnit(Guid id)
        {
            return DataPortal.Fetch<PackedUnit>(id);
        }

        /// <summary>
        /// Creates a child unit for a parent's list; it is saved with the parent through the Child_
        /// save methods.
        /// </summary>
        public static PackedUnit CreateNewPackedUnit(Guid id)
        {
            return DataPortal.CreateChild<PackedUnit>(id);
        }

        private void DataPortal_Create(Guid id)
        {
            // Roots and children start the same way, through Child_Create.
            Child_Create(id);
        }

        private void Child_Create(Guid id)
        {
            using (BypassPropertyChecks)
            {
                ID = id;
                // A new unit always starts with an empty block list rather than null, so the
                // totals can sum it at once.
                LoadBlocks = DataPortal.CreateChild<LoadBlockList>();
            }
            // Rules are checked after the fields are set, so a new unit's broken rules are known
            // at once.
            BusinessRules.CheckRules();
        }

        private void DataPortal_Fetch(Guid id)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                // The DAL manager stays open while the row is read and mapped, and is disposed
                // once Child_Fetch returns.
                Child_Fetch(dalManager.GetProvider<IPackedUnitDal>().Fetch(id));
            }
        }

        private void Child_Fetch(PackedUnitDto data)
        {
            using (BypassPropertyChecks)
            {
                ID = data.ID;
                Name = data.Name;
                Description = data.Description;
                LoadStage = data.LoadStage;
                Quantity = data.Quantity;
                SequenceNumber = data.SequenceNumber;
                OutX = data.OutX;
                OutY = data.OutY;
                OutZ = data.OutZ;
                ContainerName = data.ContainerName;
                CType = data.Category;
                ContainerOutX = data.ContainerOutX;
                ContainerOutY = data.ContainerOutY;
                ContainerOutZ = data.ContainerOutZ;
                ContainerWeight = data.ContainerWeight;
                Maxload = data.MaxLoad;
                InnerX = data.InnerX;
                InnerY = data.InnerY;
                InnerZ = data.InnerZ;
                ExtendX = data.ExtendSizeX;
                ExtendZ = data.ExtendSizeZ;
                MaxPackHeight = data.MaxPackHeight;
                ForkliftWays = data.ForkliftWays;
                CornerX = data.CornerX;
                CornerY = data.CornerY;
                CornerZ = data.CornerZ;
                DoorX = data.DoorX;
                DoorY = data.DoorY;
                HathZ = data.HathZ;
                HathY = data.HathY;
                PcID = data.PcID.GetValueOrDefault();
                TimeStamp = data.LastChanged;
                // The blocks are fetched by this unit's id, so they follow the fetched unit
                // whichever path loaded it.
                LoadBlocks = DataPortal.FetchChild<LoadBlockList>(data.ID);
            }
        }

        /// <summary>
        /// Copies every stored field into a DTO with the given task reference; the root save
        /// methods pass null here.
        /// </summary>
        private PackedUnitDto ToDtoData(Guid? taskRef)
        {
            return new PackedUnitDto
            {
                TaskRef = taskRef,
                ID = ID,
                Name = Name,
                Description = Description,
                LoadStage = LoadStage,
                Quantity = Quantity,
                SequenceNumber = SequenceNumber,
                OutX = OutX,
                OutY = OutY,
                OutZ = OutZ,
                ContainerName = ContainerName,
                Category = CType,
                ContainerOutX = ContainerOutX,
                ContainerOutY = ContainerOutY,
                ContainerOutZ = ContainerOutZ,
                ContainerWeight = ContainerWeight,
                MaxLoad = Maxload,
                InnerX = InnerX,
                InnerY = InnerY,
                InnerZ = InnerZ,
                ExtendSizeX = ExtendX,
                ExtendSizeZ = ExtendZ,
                MaxPackHeight = MaxPackHeight,
                ForkliftWays = ForkliftWays,
                CornerX = CornerX,
                CornerY = CornerY,
                CornerZ = CornerZ,
                DoorX = DoorX,
                DoorY = DoorY,
                HathZ = HathZ,
                HathY = HathY,
                PcID = PcID,
                LastChanged = TimeStamp
            };
        }

        /// <summary>
        /// Root saves pass a null task to the shared child methods, so the same code writes the row
        /// either way.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            Child_Insert(null);
        }

        protected override void DataPortal_Update()
        {
            Child_Update(null);
        }

        protected override void DataPortal_DeleteSelf()
        {
            Child_DeleteSelf(null);
        }

        private void Child_Insert(LoadingTask task)
        {
            // The owning task's ID becomes TaskRef; without a task it is null.
            PackedUnitDto dto = ToDtoData(task == null ? (Guid?)null : task.ID);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<IPackedUnitDal>().Insert(dto);
                // TimeStamp is taken from the DTO after the DAL call, so any value the DAL writes
                // back into LastChanged is kept for the next save.
                TimeStamp = dto.LastChanged;
                // Blocks are saved after the unit's row and while the manager is still open, with
                // this unit passed to their save methods.
                FieldManager.UpdateChildren(this);
            }
        }

        private void Child_Update(LoadingTask task)
        {
            // The DTO is built every time, though it is sent to the DAL only when the unit's own
            // fields changed.
            PackedUnitDto dto = ToDtoData(task == null ? (Guid?)null : task.ID);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                // IsSelfDirty ignores the blocks, so a unit whose only changes are in its blocks
                // skips the row update and keeps its TimeStamp.
                if (IsSelfDirty)
                {
                    dalManager.GetProvider<IPackedUnitDal>().Update(dto);
                    TimeStamp = dto.LastChanged;
                }
                // Blocks are saved whether or not the row was updated.
                FieldManager.UpdateChildren(this);
            }
        }

        private void Child_DeleteSelf(LoadingTask task)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                // Deletes by ID alone; the task argument is not used.
                dalManager.GetProvider<IPackedUnitDal>().Delete(ID);
            }
        }
    }
}
