namespace LoadMaster.DalEf.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.CaseRelations",
                c => new
                    {
                        UpcaseRef = c.Guid(nullable: false),
                        UndercaseRef = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.UpcaseRef, t.UndercaseRef });
            
            CreateTable(
                "dbo.ContainerTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        ContainerTypeName = c.String(nullable: false, maxLength: 255),
                        ContainerTypeNotes = c.String(maxLength: 4000),
                        InnerLength = c.Int(nullable: false),
                        InnerWidth = c.Int(nullable: false),
                        InnerHeight = c.Int(nullable: false),
                        Density = c.Single(nullable: false),
                        WeightLimit = c.Single(nullable: false),
                        Weight = c.Single(nullable: false),
                        OuterLength = c.Single(nullable: false),
                        OuterWidth = c.Single(nullable: false),
                        OuterHeight = c.Single(nullable: false),
                        Cost = c.Single(nullable: false),
                        PackingEfficiency = c.Single(nullable: false),
                        PackingPriority = c.Int(nullable: false),
                        PackingTolerance = c.Single(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.GoodsTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        GoodsName = c.String(nullable: false, maxLength: 255),
                        GoodsNotes = c.String(maxLength: 512),
                        Length = c.Int(nullable: false),
                        Width = c.Int(nullable: false),
                        Height = c.Int(nullable: false),
                        Z = c.Byte(nullable: false),
                        Cost = c.Single(nullable: false),
                        Weight = c.Single(nullable: false),
                        Units = c.Int(nullable: false),
                        PackingPriority = c.Int(nullable: false),
                        CaseCount = c.Int(nullable: false),
                        Fragility = c.Single(nullable: false),
                        Tilt = c.Boolean(nullable: false),
                        Flip = c.Boolean(nullable: false),
                        PackingTolerance = c.Single(nullable: false),
                        FitTolerance = c.Single(nullable: false),
                        LoadSort = c.Single(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.LoadOptions",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        TaskRef = c.Guid(nullable: false),
                        Optimization = c.Int(nullable: false),
                        PriortyLengthFist = c.Boolean(nullable: false),
                        PenaltyPercent = c.Int(nullable: false),
                        PenaltyValue = c.Single(nullable: false),
                        MaxContainerWeight = c.Boolean(nullable: false),
                        AllowRotate = c.Boolean(nullable: false),
                        EnableStacking = c.Boolean(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Tasks", t => t.TaskRef, cascadeDelete: true)
                .Index(t => t.TaskRef);
            
            CreateTable(
                "dbo.Tasks",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        LoadName = c.String(nullable: false, maxLength: 255),
                        LoadNotes = c.String(maxLength: 512),
                        Generator = c.String(maxLength: 255),
                        GeneratorNotes = c.String(maxLength: 255),
                        MadeWhen = c.DateTime(nullable: false),
                        Status = c.Int(nullable: false),
                        LastRun = c.String(nullable: false, maxLength: 255),
                        LastRunWhen = c.DateTime(nullable: false),
                        LastRunResult = c.Boolean(nullable: false),
                        AppConsumerRef = c.Guid(nullable: false),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.PackedUnits",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        TaskRef = c.Guid(nullable: false),
                        BoxTypeRef = c.Guid(nullable: false),
                        GoodsTypeRef = c.Guid(),
                        OriginalPackageName = c.String(maxLength: 255),
                        OriginalPackageNotes = c.String(maxLength: 512),
                        Length = c.Int(nullable: false),
                        Width = c.Int(nullable: false),
                        Heigth = c.Int(nullable: false),
                        Weight = c.Single(nullable: false),
                        BoxTypeLength = c.Single(nullable: false),
                        BoxTypeWidth = c.Single(nullable: false),
                        BoxTypeHeight = c.Single(nullable: false),
                        OriginalPackageName1 = c.String(maxLength: 255),
                        PackingPriority = c.Int(nullable: false),
                        Fragility = c.Single(nullable: false),
                        Tilt = c.Single(nullable: false),
                        Fit = c.Single(nullable: false),
                        Flip = c.Single(nullable: false),
                        PackingTolerance = c.Single(nullable: false),
                        FitTolerance = c.Single(nullable: false),
                        LoadSort = c.Single(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Tasks", t => t.TaskRef, cascadeDelete: true)
                .Index(t => t.TaskRef);
            
            CreateTable(
                "dbo.PackedBlocks",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        TaskRef = c.Guid(nullable: false),
                        BoxRef = c.Guid(nullable: false),
                        GoodsTypeRef = c.Guid(nullable: false),
                        Length = c.Int(nullable: false),
                        Width = c.Int(nullable: false),
                        Heigth = c.Int(nullable: false),
                        Res = c.Single(nullable: false),
                        Fit = c.Single(nullable: false),
                        Flags = c.Int(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.PackedUnits", t => t.BoxRef, cascadeDelete: true)
                .Index(t => t.BoxRef);
            
            CreateTable(
                "dbo.PackingContainers",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        TaskRef = c.Guid(nullable: false),
                        NotInitialized = c.Boolean(nullable: false),
                        ContainerTypeRef = c.Guid(nullable: false),
                        ContainerTypeName = c.String(maxLength: 255),
                        ContainerTypeNotes = c.String(maxLength: 512),
                        OriginalContainerTypeRef = c.Int(nullable: false),
                        UncheckedArea = c.Int(nullable: false),
                        Efficiency = c.Single(nullable: false),
                        Length = c.Single(nullable: false),
                        Width = c.Single(nullable: false),
                        Height = c.Single(nullable: false),
                        TolLength = c.Int(nullable: false),
                        TolWidth = c.Single(nullable: false),
                        TolHeight = c.Single(nullable: false),
                        ContainerTypeNotes1 = c.String(maxLength: 512),
                        Rate = c.Single(nullable: false),
                        MaxWigth = c.Single(nullable: false),
                        PencelOffsetCenter = c.Single(nullable: false),
                        PencelOffsetLength = c.Single(nullable: false),
                        ElapsedMilliseconds = c.Single(nullable: false),
                        SmallestCaseVolume = c.Single(nullable: false),
                        LargestCaseVolume = c.Single(nullable: false),
                        Count = c.Int(nullable: false),
                        PackingPriority = c.Single(nullable: false),
                        PackingTolerance = c.Single(nullable: false),
                        FitTolerance = c.Single(nullable: false),
                        LoadSort = c.Single(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Tasks", t => t.TaskRef, cascadeDelete: true)
                .Index(t => t.TaskRef);
            
            CreateTable(
                "dbo.PackingGoods",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        TaskRef = c.Guid(nullable: false),
                        GoodsTypeRef = c.Guid(),
                        OriginalPackageName = c.String(maxLength: 255),
                        OriginalPackageNotes = c.String(maxLength: 512),
                        Length = c.Int(nullable: false),
                        Width = c.Int(nullable: false),
                        Height = c.Single(nullable: false),
                        Count = c.Int(nullable: false),
                        OriginalPackageName1 = c.String(maxLength: 255),
                        Units = c.Int(nullable: false),
                        OriginalPackageName2 = c.String(maxLength: 255),
                        CaseCount = c.Int(nullable: false),
                        Placed = c.Boolean(nullable: false),
                        Fit = c.Single(nullable: false),
                        Flags = c.Single(nullable: false),
                        PackingPriority = c.Int(nullable: false),
                        Fragility = c.Single(nullable: false),
                        Tilt = c.Single(nullable: false),
                        Fit1 = c.Single(nullable: false),
                        Flip = c.Single(nullable: false),
                        PackingTolerance = c.Int(nullable: false),
                        FitTolerance = c.Int(nullable: false),
                        LoadSort = c.Int(nullable: false),
                        AppConsumerRef = c.Guid(),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Tasks", t => t.TaskRef, cascadeDelete: true)
                .Index(t => t.TaskRef);
            
            CreateTable(
                "dbo.SysConfigs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UsrName = c.String(nullable: false, maxLength: 1024),
                        Cfg = c.String(nullable: false, maxLength: 4000),
                        Archive = c.String(nullable: false, maxLength: 512),
                        Active = c.Boolean(nullable: false),
                        Notes = c.String(maxLength: 1024),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.Id);
            
        }
    }
}
