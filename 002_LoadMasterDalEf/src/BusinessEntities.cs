/*
 * Defines the Entity Framework 6 context for the loading database and the initializer that fills a
 * newly created database with starting data. The context exposes one DbSet per table.
 * OnModelCreating marks the LastChanged column of nine entity types as fixed length, wires the
 * foreign keys from Task and PackedUnit to their children, and registers the initializer. The
 * first time EF creates the database, the nested initializer's Seed queues system settings, eight
 * container types and one sample goods type, then saves them all in one call. A database that
 * already exists is left as it is.
 */
using System;
using System.Data.Entity;
using LoadMaster.DataAccess;
using Newtonsoft.Json;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// EF builds this model once per context type and caches it, so OnModelCreating runs only on
    /// the first use of a BusinessEntities instance in the AppDomain.
    /// </summary>
    public class BusinessEntities : DbContext
    {
        /// <summary>
        /// Passes the name BusinessEntities to DbContext. EF6 looks it up as a connection string
        /// name in the config file; if there is no such entry, it uses it as a database name on the
        /// default server.
        /// </summary>
        public BusinessEntities()
            : base("BusinessEntities")
        {
        }

        /// <summary>
        /// Passes the given string to DbContext unchanged, so it may be either a connection string
        /// name or a full connection string.
        /// </summary>
        public BusinessEntities(string datebase) : base(datebase)
        {
        }

        /// <summary>
        /// Pair table with a two-column key and no LastChanged column, so OnModelCreating
        /// configures nothing for it.
        /// </summary>
        public virtual DbSet<CaseRelation> CaseRelations { get; set; }
        public virtual DbSet<ContainerType> ContainerTypes { get; set; }
        public virtual DbSet<GoodsType> GoodsTypes { get; set; }
        public virtual DbSet<LoadOption> LoadOptions { get; set; }
        public virtual DbSet<PackedBlock> PackedBlocks { get; set; }
        public virtual DbSet<PackedUnit> PackedUnits { get; set; }
        public virtual DbSet<PackingContainer> PackingContainers { get; set; }
        public virtual DbSet<PackingGood> PackingGoods { get; set; }
        /// <summary>
        /// Key/value settings rows whose Value holds JSON and whose DataType names the serialized
        /// type, as seeded below.
        /// </summary>
        public virtual DbSet<SysConfig> SysConfigs { get; set; }
        public virtual DbSet<Task> Tasks { get; set; }

        /// <summary>
        /// The IsFixedLength calls apply to the LastChanged byte arrays, which ContainerType maps
        /// as an 8-byte timestamp. The HasMany calls set which foreign key property carries each
        /// link and whether the child can exist without its parent.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ContainerType>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<GoodsType>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<LoadOption>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<PackedBlock>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<PackedUnit>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            // A PackedBlock cannot exist without a PackedUnit, and its BoxRef holds the unit's
            // key. Under EF6's default conventions a required link also cascades deletes, so
            // deleting a PackedUnit removes its blocks.
            modelBuilder.Entity<PackedUnit>()
                .HasMany(e => e.PackedBlocks)
                .WithRequired(e => e.PackedUnit)
                .HasForeignKey(e => e.BoxRef);

            modelBuilder.Entity<PackingContainer>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<PackingGood>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<SysConfig>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            modelBuilder.Entity<Task>()
                .Property(e => e.LastChanged)
                .IsFixedLength();

            // LoadOptions, PackingContainers and PackingGoods all require a Task and point to it
            // through their own TaskRef. Because these links are required, deleting a Task
            // cascades to them by convention.
            modelBuilder.Entity<Task>()
                .HasMany(e => e.LoadOptions)
                .WithRequired(e => e.Task)
                .HasForeignKey(e => e.TaskRef);

            // A PackedUnit may have no Task, so its TaskRef must be nullable. Optional links do
            // not cascade by default, so WillCascadeOnDelete is what makes deleting a Task also
            // delete its units, and through the rule above their blocks.
            modelBuilder.Entity<Task>()
                .HasMany(e => e.PackedUnits)
                .WithOptional(e => e.Task)
                .HasForeignKey(e => e.TaskRef)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Task>()
                .HasMany(e => e.PackingContainers)
                .WithRequired(e => e.Task)
                .HasForeignKey(e => e.TaskRef);

            modelBuilder.Entity<Task>()
                .HasMany(e => e.PackingGoods)
                .WithRequired(e => e.Task)
                .HasForeignKey(e => e.TaskRef);

            // Registers the nested initializer for every BusinessEntities context in the
            // AppDomain. Because the call sits in OnModelCreating, the registration happens only
            // when the model is first built, not at application start.
            System.Data.Entity.Database.SetInitializer(new BusinessDBInializer());
        }

        /// <summary>
        /// Because this derives from CreateDatabaseIfNotExists, EF creates the schema only when the
        /// database is missing and calls Seed right after that creation. An existing database is
        /// never re-seeded, so later edits to the seed data below do not reach it.
        /// </summary>
        public class BusinessDBInializer : CreateDatabaseIfNotExists<BusinessEntities>
        {
            /// <summary>
            /// Runs during EF's database creation, after the tables exist. base.Seed is called last
            /// and adds nothing of its own.
            /// </summary>
            protected override void Seed(BusinessEntities context)
            {
                InitializeDB(context);
                base.Seed(context);
            }

            /// <summary>
            /// The three helpers only queue entities on the context. Nothing reaches the database
            /// until the single SaveChanges, which EF runs in one transaction, so a failure in any
            /// row leaves none of the seed data saved.
            /// </summary>
            private void InitializeDB(BusinessEntities context)
            {
                // None of the seeded rows reference each other through a configured relationship,
                // so the order of these three calls does not affect keys.
                AddInitialSysConfiguration(context);
                AddContainerTypes(context);
                AddSampleCargoes(context);
                context.SaveChanges();
            }

            /// <summary>
            /// Adds one example goods type. Its ID comes from Guid.NewGuid, so each newly created
            /// database gets a different key for it, and SubscribeID is set to Guid.Empty rather
            /// than left unset.
            /// </summary>
            private void AddSampleCargoes(BusinessEntities context)
            {
                // The six numbered groups C0 to C5 all use MaxLayer 100 and ratio 33, the same
                // values as the six PackConstrainDto entries seeded later. Only C0 and C1 have
                // Allow set to true here.
                var g = new GoodsType
                {
                    ID = Guid.NewGuid(),
                    Name = "g1",
                    Description = "示例1，只能立放的物体",
                    Shape = 0,
                    Length = 1.23f,
                    Width = 0.65f,
                    Height = 0.88f,
                    Weight = 1,
                    Color = -14282836,
                    BearingLevel = 10,
                    CaseLevel = 0,
                    InnerNumber = 1,
                    C0Allow = true,
                    C0Support = true,
                    C0MaxLayer = 100,
                    C0MaxNoSupportRatio = 33,
                    C1Allow = true,
                    C1Support = true,
                    C1MaxLayer = 100,
                    C1MaxNoSupportRatio = 33,
                    C2Allow = false,
                    C2Support = true,
                    C2MaxLayer = 100,
                    C2MaxNoSupportRatio = 33,
                    C3Allow = false,
                    C3Support = true,
                    C3MaxLayer = 100,
                    C3MaxNoSupportRatio = 33,
                    C4Allow = false,
                    C4Support = true,
                    C4MaxLayer = 100,
                    C4MaxNoSupportRatio = 33,
                    C5Allow = false,
                    C5Support = true,
                    C5MaxLayer = 100,
                    C5MaxNoSupportRatio = 33,
                    CaseType = 0,
                    NetWeight = 0,
                    SubscribeID = Guid.Empty
                };
                context.GoodsTypes.Add(g);
            }

            /// <summary>
            /// Adds eight container types: four of type ContainerTypeKeys.Container, one Platform
            /// and three Pallet. Every row sets its Inner sizes equal to its Out sizes, zeroes the
            /// Extend and Cuboid fields, and gets a fresh Guid, so IDs differ between databases.
            /// </summary>
            private void AddContainerTypes(BusinessEntities context)
            {
                // For example, 20GP has Out and Inner sizes of 2.352 by 2.393 by 5.898, Weight
                // 2290 and MaxLoad 28190. Its door values of 2.35 by 2.35 sit just under its X and
                // Y sizes.
                var c20Gp = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "20GP",
                    Description = "20尺干货柜",
                    Type = (int)ContainerTypeKeys.Container,
                    OutX = 2.352f,
                    OutY = 2.393f,
                    OutZ = 5.898f,
                    Weight = 2290,
                    MaxLoad = 28190,
                    InnerX = 2.352f,
                    InnerY = 2.393f,
                    InnerZ = 5.898f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 2.35f,
                    DoorY = 2.35f,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                var c40Gp = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "40GP",
                    Description = "40尺干货柜",
                    Type = (int)ContainerTypeKeys.Container,
                    OutX = 2.35f,
                    OutY = 2.39f,
                    OutZ = 12.032f,
                    Weight = 3770,
                    MaxLoad = 26710,
                    InnerX = 2.35f,
                    InnerY = 2.39f,
                    InnerZ = 12.032f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 2.35f,
                    DoorY = 2.35f,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                // 40HC differs from 40GP only in its Y sizes (2.697 against 2.39, door 2.69
                // against 2.35) and in Weight and MaxLoad (3920 and 26560 against 3770 and 26710).
                var c40Hc = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "40HC",
                    Description = "40尺高柜",
                    Type = (int)ContainerTypeKeys.Container,
                    OutX = 2.35f,
                    OutY = 2.697f,
                    OutZ = 12.032f,
                    Weight = 3920,
                    MaxLoad = 26560,
                    InnerX = 2.35f,
                    InnerY = 2.697f,
                    InnerZ = 12.032f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 2.35f,
                    DoorY = 2.69f,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                // 45HC shares the Weight 3920 and door sizes of 40HC but is longer, with OutZ
                // 13.56. Its MaxLoad of 29140 is the largest among the Container rows.
                var c45Hc = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "45HC",
                    Description = "45'高容积干货柜",
                    Type = (int)ContainerTypeKeys.Container,
                    OutX = 2.35f,
                    OutY = 2.7f,
                    OutZ = 13.56f,
                    Weight = 3920,
                    MaxLoad = 29140,
                    InnerX = 2.35f,
                    InnerY = 2.7f,
                    InnerZ = 13.56f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 2.35f,
                    DoorY = 2.69f,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                // The platform is the only seeded row with non-zero HathZ and HathY (3.5 and 0.2).
                // Its door values match those of the 40HC and 45HC rows.
                var c175Pf = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "17.5 Platform",
                    Description = "17.5米高低板",
                    Type = (int)ContainerTypeKeys.Platform,
                    OutX = 3.2f,
                    OutY = 3.8f,
                    OutZ = 17.5f,
                    Weight = 5555,
                    MaxLoad = 30000,
                    InnerX = 3.2f,
                    InnerY = 3.8f,
                    InnerZ = 17.5f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 2.35f,
                    DoorY = 2.69f,
                    ForkliftWays = 2,
                    HathZ = 3.5f,
                    HathY = 0.2f,
                    SubscribeID = Guid.Empty
                };
                // The three pallet rows all use an OutY of 0.12, Weight 1, MaxLoad 1000 and zero
                // door sizes. X and Z carry the footprint, here 1.0 by 1.2.
                var eup1 = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "1200*1000",
                    Description = "欧洲标准托盘1（英国主推，亚洲联运通用)",
                    Type = (int)ContainerTypeKeys.Pallet,
                    OutX = 1.0f,
                    OutY = 0.12f,
                    OutZ = 1.2f,
                    Weight = 1,
                    MaxLoad = 1000,
                    InnerX = 1.0f,
                    InnerY = 0.12f,
                    InnerZ = 1.2f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 0,
                    DoorY = 0,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                // The footprint here is 1.016 by 1.219. Every other field matches the 1200*1000
                // pallet row.
                var uap1 = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "1219*1016（48英寸*40英寸）",
                    Description = "美国、加拿大（国内通常用1200*1000托盘发往美国）",
                    Type = (int)ContainerTypeKeys.Pallet,
                    OutX = 1.016f,
                    OutY = 0.12f,
                    OutZ = 1.219f,
                    Weight = 1,
                    MaxLoad = 1000,
                    InnerX = 1.016f,
                    InnerY = 0.12f,
                    InnerZ = 1.219f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 0,
                    DoorY = 0,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                // This pallet is the only seeded row with MaxPackY 1.2; every other row uses 1.
                var ast1 = new ContainerType
                {
                    ID = Guid.NewGuid(),
                    Name = "1100*1100",
                    Description = "亚洲联运通用平托盘标准尺寸（中、日、韩、台湾）",
                    Type = (int)ContainerTypeKeys.Pallet,
                    OutX = 1.1f,
                    OutY = 0.12f,
                    OutZ = 1.1f,
                    Weight = 1,
                    MaxLoad = 1000,
                    InnerX = 1.1f,
                    InnerY = 0.12f,
                    InnerZ = 1.1f,
                    ExtendZ = 0,
                    ExtendX = 0,
                    MaxPackY = 1.2f,
                    CuboidX = 0,
                    CuboidY = 0,
                    CuboidZ = 0,
                    DoorX = 0,
                    DoorY = 0,
                    ForkliftWays = 2,
                    HathZ = 0,
                    HathY = 0,
                    SubscribeID = Guid.Empty
                };

                // Add only starts tracking each object as Added. The inserts happen in the
                // SaveChanges call inside InitializeDB.
                context.ContainerTypes.Add(c20Gp);
                context.ContainerTypes.Add(c40Gp);
                context.ContainerTypes.Add(c40Hc);
                context.ContainerTypes.Add(c45Hc);
                context.ContainerTypes.Add(c175Pf);
                context.ContainerTypes.Add(eup1);
                context.ContainerTypes.Add(uap1);
                context.ContainerTypes.Add(ast1);
            }

            /// <summary>
            /// Queues three settings rows. Key is the enum member's name from ToString, Value is
            /// the DTO serialized by Json.NET, and DataType is the assembly-qualified name of the
            /// serialized type, since the JSON text carries no type name.
            /// </summary>
            private static void AddInitialSysConfiguration(BusinessEntities context)
            {
                // Every listed property is set explicitly. This is the only seeded row that sets
                // Flag to true; the other two leave it at its default.
                var sc0 = new SysConfig
                {
                    Key = SysConfigItemKeys.AllLoadingOptions.ToString(),
                    Value = JsonConvert.SerializeObject(new LoadingOptionsDto
                    {
                        ContainerSelectMode = 1,
                        RequiredMinVolRateForMakeUnitLoad = 85,
                        CombineDepth = 2,
                        AllowPalletPileEachOther = true,
                        RequiredOverlapRateForPilingPallet = 80,
                        AllowNakedGoodsDirectlyIntoContainer = true,
                        PutNakedGoodsOnTheTopOfPallet = true,
                        PutNakedGoodsBetweenPallet = true,
                        MaxSectionSize = 2,
                        LadderHeight = 1,
                        LadderLength = 2,
                        MaxDiscrepancyCanIgnore = 0.05f,
                        RequiredMinLayerAreaRate = 85,
                        RequiredMinMixPalletHeight = 0.3f,
                        DefaultBearingLevelForMixPallet = (int)BuildInSvgIds.Pallet,
                        AllowMixGroupsInOneContainer = true,
                        AllowDivideGroupToMultiContainer = true
                    }),
                    DataType = (typeof(LoadingOptionsDto).AssemblyQualifiedName),
                    Flag=true
                };
                context.SysConfigs.Add(sc0);

                // Sets only eight options. Json.NET still writes the remaining properties with the
                // defaults LoadingOptionsDto gives them, because its default settings include
                // default values in the output. Three thresholds are lower than in
                // AllLoadingOptions: mix pallet height 0.2 against 0.3, layer area rate 80 against
                // 85, and unit-load volume rate 80 against 85.
                var sc1 = new SysConfig
                {
                    Key = SysConfigItemKeys.FastLoadingOptions.ToString(),
                    Value = JsonConvert.SerializeObject(new LoadingOptionsDto
                    {
                        ContainerSelectMode = 1,
                        MaxDiscrepancyCanIgnore = 0.05f,
                        RequiredMinMixPalletHeight = 0.2f,
                        RequiredMinLayerAreaRate = 80,
                        DefaultBearingLevelForMixPallet = (int)BuildInSvgIds.Pallet,
                        AllowMixGroupsInOneContainer = true,
                        AllowDivideGroupToMultiContainer = true,
                        RequiredMinVolRateForMakeUnitLoad=80
                    }),
                    DataType = (typeof(LoadingOptionsDto).AssemblyQualifiedName)
                };

                context.SysConfigs.Add(sc1);

                // Serializes an array of six entries that differ only in LocType, 0 through 5.
                // DataType records PackConstrainDto[], so the stored JSON is read as a list rather
                // than as one object.
                var sc2 = new SysConfig
                {
                    Key = SysConfigItemKeys.PackConstrainOfCustomCase.ToString(),
                    Value = JsonConvert.SerializeObject(new[]
                    {
                        new PackConstrainDto()
                        {
                            LocType = 0,
                            Allow = true,
                            SupportOthers = true,
                            Maxlayer = 100,
                            MaxOverhang = 33
                        },
                        new PackConstrainDto()
                        {
                            LocType = 1,
                            Allow = true,
                            SupportOthers = true,
                            Maxlayer = 100,
                            MaxOverhang = 33
                        },
                        new PackConstrainDto()
                        {
                            LocType = 2,
                            Allow = true,
                            SupportOthers = true,
                            Maxlayer = 100,
                            MaxOverhang = 33
                        },
                        new PackConstrainDto()
                        {
                            LocType = 3,
                            Allow = true,
                            SupportOthers = true,
                            Maxlayer = 100,
                            MaxOverhang = 33
                        },
                        new PackConstrainDto()
                        {
                            LocType = 4,
                            Allow = true,
                            SupportOthers = true,
                            Maxlayer = 100,
                            MaxOverhang = 33
                        },
                        new PackConstrainDto()
                        {
                            LocType = 5,
                            Allow = true,
                            SupportOthers = true,
                            Maxlayer = 100,
                            MaxOverhang = 33
                        }
                    }),
                    DataType = (typeof(PackConstrainDto[]).AssemblyQualifiedName)
                };
                context.SysConfigs.Add(sc2);
            }
        }
    }
}
