/*
 * Holds one loading task as a CSLA root object: its header fields, the goods, the final
 * containers, the interim boxes, the loading rules for each stage, and the computed packed units
 * of both stages. Create, fetch, insert, update and delete run through the DataPortal; insert and
 * update pass the children to FieldManager.UpdateChildren after the task row is written.
 * ComputeLoadPlan turns goods and containers into engine inputs, chooses the engine by the numeric
 * task type, and rebuilds both packed-unit lists from the result. Final-stage blocks refer to
 * interim units by Guid, and LinkNestedUnits turns those Guids into object references after every
 * compute and fetch. The object never saves itself.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
using System.Linq;
using Csla;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadMaster.DataAccess;
using MixPallets;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// A loading task: the goods to load, the containers of the final stage and the interim
    /// boxes or pallets, the loading rules of both stages, and the computed plan (packed units
    /// of the final stage and of the interim stage).
    /// </summary>
    [Serializable]
    public class LoadingTask : BusinessBase<LoadingTask>
    {
        /// <summary>
        /// Set only on create from the caller's Guid or on fetch from the stored row. Child rows
        /// use it as their task reference.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty = RegisterProperty<Guid>(c => c.ID);
        public Guid ID
        {
            get { return GetProperty(IDProperty); }
            private set { LoadProperty(IDProperty, value); }
        }

        /// <summary>
        /// CSLA runs the Required and StringLength(255) attributes as rules. DataPortal_Create sets
        /// Name to empty and then calls CheckRules, so a new task stays invalid until someone gives
        /// it a name.
        /// </summary>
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

        public static readonly PropertyInfo<string> DeparturePointProperty = RegisterProperty<string>(c => c.DeparturePoint);
        public string DeparturePoint
        {
            get { return GetProperty(DeparturePointProperty); }
            set { SetProperty(DeparturePointProperty, value); }
        }

        public static readonly PropertyInfo<string> DestinationProperty = RegisterProperty<string>(c => c.Destination);
        public string Destination
        {
            get { return GetProperty(DestinationProperty); }
            set { SetProperty(DestinationProperty, value); }
        }

        public static readonly PropertyInfo<DateTime> ShippingDateProperty = RegisterProperty<DateTime>(c => c.ShippingDate);
        public DateTime ShippingDate
        {
            get { return GetProperty(ShippingDateProperty); }
            set { SetProperty(ShippingDateProperty, value); }
        }

        /// <summary>
        /// Fixed at create or fetch. Its int value is the engine type passed to OptEngineFactory in
        /// ComputeLoadPlan.
        /// </summary>
        public static readonly PropertyInfo<TaskType> TypeProperty = RegisterProperty<TaskType>(c => c.Type);
        public TaskType Type
        {
            get { return GetProperty(TypeProperty); }
            private set { LoadProperty(TypeProperty, value); }
        }

        /// <summary>
        /// Taken from the current user's identity name when the task is created.
        /// </summary>
        public static readonly PropertyInfo<string> CreateByProperty = RegisterProperty<string>(c => c.CreateBy);
        public string CreateBy
        {
            get { return GetProperty(CreateByProperty); }
            private set { LoadProperty(CreateByProperty, value); }
        }

        public static readonly PropertyInfo<DateTime> CreateTimeProperty = RegisterProperty<DateTime>(c => c.CreateTime);
        public DateTime CreateTime
        {
            get { return GetProperty(CreateTimeProperty); }
            private set { LoadProperty(CreateTimeProperty, value); }
        }

        /// <summary>
        /// Only loaded from storage; nothing here changes it.
        /// </summary>
        public static readonly PropertyInfo<bool> HasPaidProperty = RegisterProperty<bool>(c => c.HasPaid);
        public bool HasPaid
        {
            get { return GetProperty(HasPaidProperty); }
            private set { LoadProperty(HasPaidProperty, value); }
        }

        /// <summary>
        /// Opaque bytes from the stored LastChanged value. They are sent back on update and
        /// replaced by the dto's value after each write.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            private set { LoadProperty(TimeStampProperty, value); }
        }

        public static readonly PropertyInfo<PackingGoodsList> PackingGoodsListProperty = RegisterProperty<PackingGoodsList>(c => c.PackingGoodsList, RelationshipTypes.Child);
        public PackingGoodsList PackingGoodsList
        {
            get { return GetProperty(PackingGoodsListProperty); }
            private set { LoadProperty(PackingGoodsListProperty, value); }
        }

        /// <summary>
        /// The final-stage containers, fetched with stage 0. InterimBoxList below uses the same
        /// list type for the stage 1 boxes.
        /// </summary>
        public static readonly PropertyInfo<PackingContainerList> PackingContainerListProperty = RegisterProperty<PackingContainerList>(c => c.PackingContainerList, RelationshipTypes.Child);
        public PackingContainerList PackingContainerList
        {
            get { return GetProperty(PackingContainerListProperty); }
            private set { LoadProperty(PackingContainerListProperty, value); }
        }

        public static readonly PropertyInfo<PackingContainerList> InterimBoxListProperty = RegisterProperty<PackingContainerList>(c => c.InterimBoxList, RelationshipTypes.Child);
        public PackingContainerList InterimBoxList
        {
            get { return GetProperty(InterimBoxListProperty); }
            private set { LoadProperty(InterimBoxListProperty, value); }
        }

        public static readonly PropertyInfo<LoadingControlList> LoadingControlsProperty = RegisterProperty<LoadingControlList>(c => c.LoadingControls, RelationshipTypes.Child);
        public LoadingControlList LoadingControls
        {
            get { return GetProperty(LoadingControlsProperty); }
            private set { LoadProperty(LoadingControlsProperty, value); }
        }

        /// <summary>
        /// The final-stage result units. Their blocks can point at InterimPackedUnits through
        /// NestUnitRef.
        /// </summary>
        public static readonly PropertyInfo<PackedUnitList> PackedUnitsProperty = RegisterProperty<PackedUnitList>(c => c.PackedUnits, RelationshipTypes.Child);
        public PackedUnitList PackedUnits
        {
            get { return GetProperty(PackedUnitsProperty); }
            private set { LoadProperty(PackedUnitsProperty, value); }
        }

        public static readonly PropertyInfo<PackedUnitList> InterimPackedUnitsProperty = RegisterProperty<PackedUnitList>(c => c.InterimPackedUnits, RelationshipTypes.Child);
        public PackedUnitList InterimPackedUnits
        {
            get { return GetProperty(InterimPackedUnitsProperty); }
            private set { LoadProperty(InterimPackedUnitsProperty, value); }
        }

        /// <summary>
        /// The interim units that the final units hold, each once.
        /// </summary>
        public IEnumerable<PackedUnit> MergedInterimPackedUnits
        {
            get
            {
                // The HashSet collapses repeats: if three blocks hold the same interim unit, that
                // unit is still returned once, in InterimPackedUnits order. The set is built when
                // the property is read, but the Where runs only when the result is enumerated.
                var used = new HashSet<Guid>(PackedUnits.SelectMany(u => u.LoadBlocks).Select(b => b.NestUnitRef));
                return InterimPackedUnits.Where(u => used.Contains(u.ID));
            }
        }

        public override string ToString()
        {
            // Returns an empty string for a freshly created task until it is named.
            return Name;
        }

        /// <summary>
        /// Packs id and type into one Tuple because DataPortal_Create takes a single criteria
        /// object.
        /// </summary>
        public static LoadingTask NewLoadingTask(Guid id, int type)
        {
            return DataPortal.Create<LoadingTask>(Tuple.Create(id, type));
        }

        public static LoadingTask GetLoadingTask(Guid id)
        {
            return DataPortal.Fetch<LoadingTask>(id);
        }

        public static void DeleteLoadingTask(Guid id)
        {
            DataPortal.Delete<LoadingTask>(id);
        }

        /// <summary>
        /// Computes the load plan with the engine that the task's type names, and puts the
        /// packed units of both stages in place of the old ones. The task is saved as usual.
        /// </summary>
        public void ComputeLoadPlan()
        {
            // Goods enter the engine through their DTO form; both container lists go through
            // ToContainer.
            var packages = new PackageList(PackingGoodsList.Select(g => new Package(g.ToDtoData())));
            var containers = new ContainerList(PackingContainerList.Select(c => c.ToContainer()));
            var interimBoxes = new ContainerList(InterimBoxList.Select(c => c.ToContainer()));
            // Stage 0 rules drive the final load and stage 1 rules the interim packing. A task
            // with no stage 1 control uses its first control for both.
            LoadingOption option = StageControl(0).ToLoadingOption();
            LoadingOption interimOption = StageControl(1).ToLoadingOption();

            // The numeric TaskType chooses the engine. The engine also receives a clone of the
            // interim boxes and an empty dictionary of packed containers.
            PlanningResult result = OptEngineFactory.CreateOptEngine(packages, containers, interimBoxes, option, interimOption,
                interimBoxes.Clone(), new Dictionary<Guid, PackedContainer>(), (int)Type).ExecutePlanning();

            // Both result lists are emptied before they are refilled, so units from an earlier
            // plan are not mixed with the new ones.
            PackedUnits.Clear();
            InterimPackedUnits.Clear();
            // Collected before any conversion so that every final block can be checked against the
            // whole interim result.
            var interimIds = new HashSet<Guid>(result.InerimPackedUnits.Select(u => u.ID));
            int sequence = 0;
            // Interim units are numbered 1 to n, then the counter is reset so final units also
            // start at 1. For example, two interim and three final results give interim 1 and 2,
            // and final 1, 2 and 3.
            foreach (PackedContainer packed in result.InerimPackedUnits)
            {
                InterimPackedUnits.Add(ToPackedUnit(packed, 1, ++sequence, interimIds));
            }
            sequence = 0;
            foreach (PackedContainer packed in result.PackedContainers)
            {
                PackedUnits.Add(ToPackedUnit(packed, 0, ++sequence, interimIds));
            }
            // Runs only after both lists are full, because it looks up final blocks' references in
            // InterimPackedUnits.
            LinkNestedUnits();
        }

        private LoadingControl StageControl(int stage)
        {
            // Falls back to the first control when no control has the stage. An empty
            // LoadingControls list makes the indexer throw.
            return LoadingControls.FirstOrDefault(c => c.LoadStage == stage) ?? LoadingControls[0];
        }

        private PackedUnit ToPackedUnit(PackedContainer packed, int stage, int sequence, HashSet<Guid> interimIds)
        {
            Container container = packed.Container;
            // Searches final containers and interim boxes together by container ID. If no match is
            // found, source is null and the extend, corner, door and hatch fields keep their
            // defaults.
            PackingContainer source = PackingContainerList.Concat(InterimBoxList).FirstOrDefault(c => c.ID == container.ID);
            // Interim units keep the engine's ID so that final blocks' NestPackedUnitRef can match
            // them; final units get a new Guid.
            PackedUnit unit = PackedUnit.CreateNewPackedUnit(stage == 1 ? packed.ID : Guid.NewGuid());
            // Builds the name from the container name and the sequence; a container named Box at
            // sequence 2 gives "Box - 2".
            unit.Name = container.ContainerName + " - " + sequence;
            unit.Quantity = packed.Quantity;
            unit.SequenceNumber = sequence;
            unit.LoadStage = stage;
            // Axis mapping used throughout: X is width, Y is height and Z is length.
            unit.OutX = packed.Width;
            unit.OutY = packed.Height;
            unit.OutZ = packed.Length;
            unit.PcID = container.ID;
            unit.ContainerName = container.ContainerName;
            unit.CType = container.Category;
            unit.ContainerOutX = container.ContainerWidth;
            unit.ContainerOutY = container.ContainerHeight;
            unit.ContainerOutZ = container.ContainerLength;
            unit.ContainerWeight = container.ContainerWeight;
            unit.Maxload = container.MaxLoad;
            unit.InnerX = container.InnerX;
            unit.InnerY = container.InnerY;
            unit.InnerZ = container.InnerZ;
            if (source != null)
            {
                unit.ExtendX = source.ExtendSizeXwize;
                unit.ExtendZ = source.ExtendSizeZwize;
                unit.MaxPackHeight = source.MaxPackHeight;
                unit.ForkliftWays = source.ForkliftWays;
                unit.CornerX = source.CornerX;
                unit.CornerY = source.CornerY;
                unit.CornerZ = source.CornerZ;
                unit.DoorX = source.DoorX;
                unit.DoorY = source.DoorY;
                unit.HathZ = source.HathpaceLength;
                unit.HathY = source.HathpaceHeight;
            }
            foreach (Block block in packed.Blocks)
            {
                Package package = block.CuboidType.PackageType;
                LoadBlock loadBlock = LoadBlock.CreateLoadBlock();
                // Blocks are numbered from 1 in the engine's order, the same numbering that
                // LoadBlockList.ResetBlockNo produces.
                loadBlock.BlockNo = unit.LoadBlocks.Count + 1;
                loadBlock.LocType = block.CuboidType.LocType;
                // A block is marked not simple only when its package is a whole nested container
                // package.
                loadBlock.IsSimple = !(package is NestedContainerPackage);
                loadBlock.GShape = (int)package.Shape;
                loadBlock.GColor = package.Color;
                loadBlock.GWidth = package.Width;
                loadBlock.GHeight = package.Height;
                loadBlock.GLength = package.Length;
                loadBlock.GWeight = package.Weight;
                loadBlock.GoodsName = package.Name;
                loadBlock.GoodsDescription = package.Description;
                loadBlock.PackingGoodsID = package.ID;
                // Only references to units in this result are kept; any other reference becomes
                // Guid.Empty, which LinkNestedUnits then leaves as null.
                loadBlock.NestUnitRef = interimIds.Contains(block.NestPackedUnitRef) ? block.NestPackedUnitRef : Guid.Empty;
                loadBlock.XInterstice = package.XInterstice;
                loadBlock.YInterstice = package.YInterstice;
                loadBlock.ZInterstice = package.ZInterstice;
                loadBlock.XNum = block.XNum;
                loadBlock.YNum = block.YNum;
                loadBlock.ZNum = block.ZNum;
                loadBlock.XPos = block.XPos;
                loadBlock.YPos = block.YPos;
                loadBlock.ZPos = block.ZPos;
                unit.LoadBlocks.Add(loadBlock);
            }
            return unit;
        }

        /// <summary>
        /// Points each block made of an interim unit at that unit.
        /// </summary>
        private void LinkNestedUnits()
        {
            // Links only the final units' blocks. FirstOrDefault yields null for Guid.Empty or an
            // unknown ID, so blocks that hold plain goods get no nested unit.
            foreach (LoadBlock block in PackedUnits.SelectMany(u => u.LoadBlocks))
            {
                block.NestPackedUnit = InterimPackedUnits.FirstOrDefault(u => u.ID == block.NestUnitRef);
            }
        }

        /// <summary>
        /// Builds an empty task: the header comes from the criteria and the current user, and every
        /// child list starts empty except the rules.
        /// </summary>
        private void DataPortal_Create(Tuple<Guid, int> criteria)
        {
            using (BypassPropertyChecks)
            {
                ID = criteria.Item1;
                Type = (TaskType)criteria.Item2;
                Name = string.Empty;
                CreateBy = ApplicationContext.User.Identity.Name;
                CreateTime = DateTime.Now;
                ShippingDate = DateTime.Today;
                PackingGoodsList = DataPortal.CreateChild<PackingGoodsList>();
                PackingContainerList = DataPortal.CreateChild<PackingContainerList>();
                InterimBoxList = DataPortal.CreateChild<PackingContainerList>();
                PackedUnits = DataPortal.CreateChild<PackedUnitList>();
                InterimPackedUnits = DataPortal.CreateChild<PackedUnitList>();
                LoadingControls = DataPortal.CreateChild<LoadingControlList>();
                // The rules for stage 0 and stage 1 come from two different system-setting
                // defaults. A ConfigValue that is not a LoadingOptionsDto throws
                // InvalidCastException.
                LoadingControls.Add(LoadingControl.CreateNewLoadingControl(0, (LoadingOptionsDto)SysConfig.GetSysConfig(SysConfigItemKeys.DefaultLoadingOptions.ToString()).ConfigValue));
                LoadingControls.Add(LoadingControl.CreateNewLoadingControl(1, (LoadingOptionsDto)SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPageC.ToString()).ConfigValue));
            }
            // Runs outside the bypass block so the rules see the finished object, including the
            // empty Name.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Loads the header and then every child list for the same task ID.
        /// </summary>
        private void DataPortal_Fetch(Guid id)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                LoadingTaskDto data = dalManager.GetProvider<ILoadingTaskDal>().FetchTask(id);
                // A missing row is reported as DataNotFoundException rather than an empty task.
                if (data == null)
                    throw new DataNotFoundException("LoadingTask");
                using (BypassPropertyChecks)
                {
                    ID = data.ID;
                    Name = data.Name;
                    Description = data.Description;
                    DeparturePoint = data.From;
                    Destination = data.To;
                    ShippingDate = data.ShippingDate;
                    Type = (TaskType)data.Type;
                    CreateBy = data.CreateBy;
                    CreateTime = data.CreateTime;
                    HasPaid = data.HasPaid;
                    TimeStamp = data.LastChanged;
                    PackingGoodsList = DataPortal.FetchChild<PackingGoodsList>(id);
                    // The second argument chooses the stage: 0 for final containers and units, 1
                    // for interim ones.
                    PackingContainerList = DataPortal.FetchChild<PackingContainerList>(id, 0);
                    InterimBoxList = DataPortal.FetchChild<PackingContainerList>(id, 1);
                    LoadingControls = DataPortal.FetchChild<LoadingControlList>(id);
                    PackedUnits = DataPortal.FetchChild<PackedUnitList>(id, 0);
                    InterimPackedUnits = DataPortal.FetchChild<PackedUnitList>(id, 1);
                }
            }
            // Runs after both packed-unit lists are loaded, because the stored links are only
            // Guids.
            LinkNestedUnits();
        }

        /// <summary>
        /// The caller supplies the subscription ID; the remaining values are copied from the
        /// properties, and the names From and To map to DeparturePoint and Destination.
        /// </summary>
        private LoadingTaskDto ToDtoData(Guid subscribeId)
        {
            return new LoadingTaskDto
            {
                ID = ID,
                Name = Name,
                Description = Description,
                From = DeparturePoint,
                To = Destination,
                ShippingDate = ShippingDate,
                Type = (int)Type,
                CreateBy = CreateBy,
                CreateTime = CreateTime,
                HasPaid = HasPaid,
                SubscribeID = subscribeId,
                LastChanged = TimeStamp
            };
        }

        /// <summary>
        /// The task row is inserted before UpdateChildren, so child rows that take task.ID as their
        /// reference are written after their parent exists.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            LoadingTaskDto dto = ToDtoData(GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name));
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadingTaskDal>().Insert(dto);
                TimeStamp = dto.LastChanged;
                FieldManager.UpdateChildren(this);
            }
        }

        /// <summary>
        /// The task row is rewritten only when its own fields changed, but the children are always
        /// passed to UpdateChildren.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                if (IsSelfDirty)
                {
                    LoadingTaskDto dto = ToDtoData(GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name));
                    dalManager.GetProvider<ILoadingTaskDal>().Update(dto);
                    TimeStamp = dto.LastChanged;
                }
                FieldManager.UpdateChildren(this);
            }
        }

        /// <summary>
        /// Deleting the object itself takes the same path as deleting by ID.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(ID);
        }

        /// <summary>
        /// Removes the task through ILoadingTaskDal.Delete by ID.
        /// </summary>
        private void DataPortal_Delete(Guid id)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadingTaskDal>().Delete(id);
            }
        }
    }
}
