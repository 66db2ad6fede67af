/*
 * Configures Entity Framework 6 code-first migrations for the BusinessEntities context and seeds
 * reference data once migrations have run. Seed checks three tables one at a time and fills only
 * those that are empty: system configuration, sample goods types and container types. Each
 * configuration row holds JSON from Json.NET together with the assembly-qualified name of the
 * serialized type, so one string column can carry different option objects. Every insert goes
 * through AddOrUpdate keyed on a natural column (Key or Name), so a repeated seed matches existing
 * rows instead of adding duplicates.
 */
using Newtonsoft.Json;
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using LoadMaster.DataAccess;

namespace LoadMaster.DalEf.Migrations
{
    /// <summary>
    /// The generic argument ties these migration settings, and the Seed below, to the
    /// BusinessEntities context.
    /// </summary>
    public sealed class Configuration : DbMigrationsConfiguration<LoadMaster.DalEf.BusinessEntities>
    {
        public Configuration()
        {
            // With automatic migrations off, schema changes reach the database only through
            // explicit DbMigration classes such as InitialCreate and are never inferred from the
            // model.
            this.AutomaticMigrationsEnabled = false;
            // EF writes the context key into each migrations history row, so changing it would
            // make earlier migrations look unapplied for this context.
            ContextKey = "LoadMaster.DalEf.BusinessEntities";
        }

        /// <summary>
        /// EF6 calls Seed after migrations are applied, on every database update, so it must cope
        /// with an already filled database. Each table is tested on its own, and the test is
        /// all-or-nothing: if SysConfigs has any row, none of the three configuration entries is
        /// added, even one that is absent.
        /// </summary>
        protected override void Seed(LoadMaster.DalEf.BusinessEntities context)
        {
            if (context.SysConfigs.Count() == 0)
                AddInitialSysConfiguration(context);

            if (context.GoodsTypes.Count() == 0)
                AddSampleCargoes(context);
            if (context.ContainerTypes.Count() == 0)
                AddContainerTypes(context);
        }

        /// <summary>
        /// Builds three configuration rows (the main loading options, a second option set under the
        /// simulate key, and the pack constraints) and saves them with one AddOrUpdate. Keys come
        /// from SysConfigItemKeys via ToString, which yields the enum member name, so renaming a
        /// member changes the stored key.
        /// </summary>
        private static void AddInitialSysConfiguration(BusinessEntities context)
        {
            // ContainerSelectMode is stored as its int value, so the JSON holds a number and
            // renumbering that enum would change what saved rows mean. This is the only seeded row
            // that sets Flag to true.
            var opt = new SysConfig
            {
                Key = SysConfigItemKeys.LoadingOptions.ToString(),
                Value = JsonConvert.SerializeObject(new LoadingOptionsDto
                {                    
                    ContainerSelectMode = (int)LoadMaster.DataAccess.ContainerSelectMode.SelectMostSuitable,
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
                    DefaultBearingLevelForMixPallet = 254,
                    AllowMixGroupsInOneContainer = true,
                    AllowDivideGroupToMultiContainer = true,//特使情况下用户确认后允许分配到不同柜子
                }),
                DataType = typeof(LoadingOptionsDto).AssemblyQualifiedName,
                Flag = true
            };


            // Sets fewer properties than opt, so each option not named here is serialized with
            // whatever default LoadingOptionsDto gives it. Where both set a value, this one is
            // lower: RequiredMinLayerAreaRate 80 against 85, RequiredMinMixPalletHeight 0.2
            // against 0.3, RequiredMinVolRateForMakeUnitLoad 80 against 85.
            var optFc = new SysConfig
            {
                Key = SysConfigItemKeys.LoadingOptionForSimulate.ToString(),
                Value = JsonConvert.SerializeObject(new LoadingOptionsDto
                {
                    ContainerSelectMode = (int)LoadMaster.DataAccess.ContainerSelectMode.SelectMostSuitable,
                    MaxDiscrepancyCanIgnore = 0.05f,

                    RequiredMinLayerAreaRate = 80,
                    RequiredMinMixPalletHeight = 0.2f, //去掉混蹽托时的支撑体积

                    DefaultBearingLevelForMixPallet = 254,
                    AllowMixGroupsInOneContainer = true,
                    AllowDivideGroupToMultiContainer = true,//特使情况下用户确认后允许分配到不同柜子
                    RequiredMinVolRateForMakeUnitLoad = 80 //FCL 单元装放体积率
                }),
                DataType = typeof(LoadingOptionsDto).AssemblyQualifiedName,             
            };
            // Six entries, one for each LocationType member listed, all with the same values:
            // allowed, supporting others, up to 100 layers and overhang 33. LocType is cast to
            // int, so the stored JSON depends on the enum's numbers.
            var ct = new PackConstrainDto[]{ 
                new PackConstrainDto{
                    LocType = (int)LocationType.Undefine ,
                    Allow = true,
                    SupportOthers = true,
                    Maxlayer=100,
                    MaxOverhang=33f
                    },
                    new PackConstrainDto{
                    LocType = (int)LocationType.Length,
                    Allow = true,
                    SupportOthers = true,
                    Maxlayer=100,
                    MaxOverhang=33f
                    },
                    new PackConstrainDto{
                    LocType = (int)LocationType.Width ,
                    Allow = true,
                    SupportOthers = true,
                    Maxlayer=100,
                    MaxOverhang=33f
                    },
                    new PackConstrainDto{
                    LocType = (int)LocationType.Height,
                    Allow = true,
                    SupportOthers = true,
                    Maxlayer=100,
                    MaxOverhang=33f
                    },
                    new PackConstrainDto{
                    LocType = (int)LocationType.Length2Width,
                    Allow = true,
                    SupportOthers = true,
                    Maxlayer=100,
                    MaxOverhang=33f
                       },
                  new PackConstrainDto{
                    LocType = (int)LocationType.Width2Length,
                    Allow = true,
                    SupportOthers = true,
                    Maxlayer=100,
                    MaxOverhang=33f
                       },
            };


            // DataType names the array type PackConstrainDto[], not the element type, because the
            // Value is the whole serialized array; that JSON must fit the 4000-character Value
            // column.
            var contr = new SysConfig
            {
                Key = SysConfigItemKeys.GoodsPackConstrain.ToString(),
                Value = JsonConvert.SerializeObject(ct),
                DataType = typeof(PackConstrainDto[]).AssemblyQualifiedName
            };

            // Matching on Key means a row with the same key is updated in place rather than
            // duplicated.
            context.SysConfigs.AddOrUpdate(p => p.Key, new SysConfig[] { opt, optFc, contr });
        }

        /// <summary>
        /// Adds one sample goods type, g1, sized 1.23 × 0.65 × 0.88 with weight 1, a volume of
        /// about 0.70 (1.23 × 0.65 = 0.7995, × 0.88 ≈ 0.704). Its ID is a fresh Guid on each run,
        /// so AddOrUpdate matches on Name instead.
        /// </summary>
        private void AddSampleCargoes(BusinessEntities context)
        {
            // Only C0Allow and C1Allow are true; C2 to C5 are false but keep the same Support,
            // MaxLayer 100 and MaxNoSupportRatio 33.
            GoodsType g1 = new GoodsType()
            {
                ID = Guid.NewGuid(),
                Name = "g1",
                Description="示例1，只能立放的物体",
                Shape=0,
                Length=1.23F,
                Width=0.65f,
                Height=0.88f,
                Weight=1f,
                Color=-14282836,
                BearingLevel=10,
                CaseLevel=0,
                InnerNumber=1,
                C0Allow=true,
                C0Support=true,
                C0MaxLayer=100,
                C0MaxNoSupportRatio=33F,
                C1Allow=true,
                C1Support=true,
                C1MaxLayer=100,
                C1MaxNoSupportRatio=33F,
                C2Allow=false,
                C2Support=true,
                C2MaxLayer=100,
                C2MaxNoSupportRatio=33F,
                C3Allow=false,
                C3Support=true,
                C3MaxLayer=100,
                C3MaxNoSupportRatio=33F,
                C4Allow=false,
                C4Support=true,
                C4MaxLayer=100,
                C4MaxNoSupportRatio=33F,
                C5Allow=false,
                C5Support=true,
                C5MaxLayer=100,
                C5MaxNoSupportRatio=33F,
                CaseType=0,
                NetWeight=0F,
                SubscribeID = Guid.Empty,
            
            };

            context.GoodsTypes.AddOrUpdate(p => p.Name, new GoodsType[]{ g1 });
        }

        /// <summary>
        /// Seeds eight types: four GeneralPurpose containers, one Platform and three Pallets. For
        /// each, the Inner sizes are copied from the Out sizes with nothing subtracted; for 20GP
        /// that gives 2.352 × 2.393 × 5.898 ≈ 33.2 as the inner volume. Z is the long side, 5.898
        /// here against 12.032 for the 40-foot types.
        /// </summary>
        private void AddContainerTypes(BusinessEntities context)
        {
            //内框尺寸比标准尺寸小，可以装载柜子。但是标准没提供明确的内框尺寸。
            var ct1 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "20GP",
                Description = "20尺干货柜",
                Type = (int)ContainerCategory.GeneralPurpose,
                OutX = 2.352F,
                OutY = 2.393F,
                OutZ = 5.898F,
                Weight = 2290.0F,
                MaxLoad = 28190F,
                InnerX = 2.352F,
                InnerY = 2.393F,
                InnerZ = 5.898F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 2.35F,
                DoorY = 2.35F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID=Guid.Empty
            };
            // For 20GP, 40GP and 40HC, Weight plus MaxLoad is 30480 each time (2290 + 28190, 3770
            // + 26710, 3920 + 26560); for 45HC it is 33060.
            var ct2 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "40GP",
                Description = "40尺干货柜",
                Type = (int)ContainerCategory.GeneralPurpose,
                OutX = 2.350F,
                OutY = 2.390F,
                OutZ = 12.032F,
                Weight = 3770.0F,
                MaxLoad = 26710F,
                InnerX = 2.350F,
                InnerY = 2.390F,
                InnerZ = 12.032F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 2.35F,
                DoorY = 2.35F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID = Guid.Empty
            };
            // Differs from 40GP mainly in height: OutY 2.697 against 2.390, with DoorY raised to
            // 2.69.
            var ct3 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "40HC",
                Description = "40尺高柜",
                Type = (int)ContainerCategory.GeneralPurpose,
                OutX = 2.350F,
                OutY = 2.697F,
                OutZ = 12.032F,
                Weight = 3920.0F,
                MaxLoad = 26560F,
                InnerX = 2.350F,
                InnerY = 2.697F,
                InnerZ = 12.032F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 2.35F,
                DoorY = 2.69F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID = Guid.Empty
            };
            // Keeps the 40HC Weight 3920 and door sizes, with OutZ 13.560 and OutY 2.700.
            var ct4 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "45HC",
                Description = @"45'高容积干货柜",
                Type = (int)ContainerCategory.GeneralPurpose,
                OutX = 2.350F,
                OutY = 2.700F,
                OutZ = 13.560F,
                Weight = 3920.0F,
                MaxLoad = 29140F,
                InnerX = 2.350F,
                InnerY = 2.700F,
                InnerZ = 13.560F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 2.35F,
                DoorY = 2.69F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID = Guid.Empty
            };
           
            // The only seeded type with non-zero HathZ and HathY (3.5 and 0.2); every other one
            // leaves both at 0.
            var ctLft175 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = @"17.5 Platform",
                Description = @"17.5米高低板",
                Type = (int)ContainerCategory.Platform,
                OutX = 3.200F,
                OutY = 3.800F,
                OutZ = 17.500F,
                Weight = 5555.0F,
                MaxLoad = 30000F,
                InnerX = 3.200F,
                InnerY = 3.800F,
                InnerZ = 17.500F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 2.35F,
                DoorY = 2.69F,
                ForkliftWays = 2,
                HathZ = 3.5F,
                HathY = 0.2F,
                SubscribeID = Guid.Empty
            };  

            // Pallets are stored as container types: the name in millimetres maps to OutZ and OutX
            // in metres (1200*1000 gives OutZ 1.2 and OutX 1.0). Every pallet has OutY 0.12, zero
            // door sizes and MaxLoad 1000.
            var ctplt1 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "1200*1000",
                Description = @"欧洲标准托盘1（英国主推，亚洲联运通用)",
                Type = (int)ContainerCategory.Pallet,
                OutX = 1.0F,
                OutY = 0.12F,
                OutZ = 1.2F,
                Weight = 1f,
                MaxLoad = 1000F,
                InnerX = 1.0F,
                InnerY = 0.12F,
                InnerZ = 1.2F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 0F,
                DoorY = 0F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID = Guid.Empty
            };
            var ctplt2 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "1219*1016（48英寸*40英寸）",
                Description = @"美国、加拿大（国内通常用1200*1000托盘发往美国）",
                Type = (int)ContainerCategory.Pallet,
                OutX = 1.016F,
                OutY = 0.12F,
                OutZ = 1.219f,
                Weight = 1f,
                MaxLoad = 1000F,
                InnerX = 1.016F,
                InnerY = 0.12F,
                InnerZ = 1.219f,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 0F,
                DoorY = 0F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID = Guid.Empty
            };
            // Matches the other pallets except MaxPackY, 1.2 here against 1 on every other seeded
            // type.
            var ctplt3 = new ContainerType
            {
                ID = Guid.NewGuid(),
                Name = "1100*1100",
                Description = @"亚洲联运通用平托盘标准尺寸（中、日、韩、台湾）",
                Type = (int)ContainerCategory.Pallet,
                OutX = 1.100F,
                OutY = 0.12F,
                OutZ = 1.1F,
                Weight = 1f,
                MaxLoad = 1000F,
                InnerX = 1.100F,
                InnerY = 0.12F,
                InnerZ = 1.1F,
                ExtendZ = 0.0F,
                ExtendX = 0F,
                MaxPackY = 1.2F,
                CuboidX = 0F,
                CuboidY = 0F,
                CuboidZ = 0F,
                DoorX = 0F,
                DoorY = 0F,
                ForkliftWays = 2,
                HathZ = 0F,
                HathY = 0F,
                SubscribeID = Guid.Empty
            };

            // Matching on Name requires the eight names to stay distinct, since IDs are
            // regenerated on each run.
            context.ContainerTypes.AddOrUpdate(p => p.Name, new ContainerType[] { ct1, ct2, ct3, ct4, ctLft175,
                ctplt1, ctplt2,ctplt3 });
        }
    }
}
