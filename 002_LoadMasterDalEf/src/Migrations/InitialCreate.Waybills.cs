namespace LoadMaster.DalEf.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(InitialCreate));
        
        string IMigrationMetadata.Id
        {
            get { return "201510090902200_InitialCreate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            startupInit1();
            startupInit2();
            startupInit3();
            startupInit4();
            startupInit5();
            startupInit6();
            startupInit7();
            startupInit8();
            startupInit9();
            startupInit10();
            startupInit11();
            startupInit12();
            startupInit13();
            startupInit14();
            startupInit15();
            startupInit16();
            startupInit17();
            startupInit18();
            startupInit19();
            startupInit20();
            startupInit21();
            startupInit22();
            startupInit23();
            startupInit24();
            startupInit25();
            startupInit26();
            startupInit27();
            startupInit28();
            startupInit29();
            startupInit30();
            startupInit31();
            startupInit32();
            startupInit33();
            startupInit34();
            startupInit35();
            startupInit36();
            startupInit37();
            startupInit38();
            startupInit39();
            startupInit40();
            startupInit41();
            startupInit42();
            startupInit43();
            startupInit44();
            startupInit45();
            startupInit46();
            startupInit47();
            startupInit48();
            startupInit49();
            startupInit50();
            startupInit51();
            startupInit52();
            startupInit53();
            startupInit54();
            startupInit55();
            startupInit56();
            startupInit57();
            startupInit58();
            startupInit59();
            startupInit60();
            startup2Init00();
            startup2Init01();
            startup2Init02();
            startup2Init03();
            startup2Init04();
            startup2Init05();
            startup2Init06();
            startup2Init07();
            startup2Init08();
            startup2Init09();
            startup2Init10();
            startup2Init11();
            startup2Init12();
            startup2Init13();
            startup2Init14();
            startup2Init15();
            startup2Init16();
            startup2Init17();
            startup2Init18();
            startup2Init19();
            startup2Init20();
            startup2Init21();
            CreateTable(
                    "dbo.ApplicationEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            ApplicationId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.ApplicationId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillStateChangeEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillStateChangeGuid = c.Guid(nullable: false),
                            WaybillGuid = c.Guid(nullable: false),
                            InitialWaybillStateId = c.Int(nullable: false),
                            FinalWaybillStateId = c.Int(nullable: false),
                            WaybillStateChangeTypeId = c.Int(nullable: false),
                            TimeStamp = c.DateTime(nullable: false, precision: 0),
                            PersonPositionGuid = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => t.WaybillStateChangeGuid)
                .ForeignKey("dbo.PersonPositionEntity", t => t.PersonPositionGuid)
                .ForeignKey("dbo.WaybillEntity", t => t.WaybillGuid, cascadeDelete: true)
                .ForeignKey("dbo.WaybillStateEntity", t => t.FinalWaybillStateId)
                .ForeignKey("dbo.WaybillStateEntity", t => t.InitialWaybillStateId)
                .ForeignKey("dbo.WaybillStateChangeTypeEntity", t => t.WaybillStateChangeTypeId)
                .Index(t => t.WaybillGuid)
                .Index(t => t.InitialWaybillStateId)
                .Index(t => t.FinalWaybillStateId)
                .Index(t => t.WaybillStateChangeTypeId)
                .Index(t => t.PersonPositionGuid);
            
            CreateTable(
                    "dbo.PersonPositionEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            PersonPositionGuid = c.Guid(nullable: false),
                            PersonGuid = c.Guid(nullable: false),
                            PositionId = c.Int(nullable: false),
                            FromDate = c.DateTime(nullable: false, precision: 0),
                            ToDate = c.DateTime(nullable: false, precision: 0),
                        })
                .PrimaryKey(t => t.PersonPositionGuid)
                .ForeignKey("dbo.PersonEntity", t => t.PersonGuid, cascadeDelete: true)
                .ForeignKey("dbo.PositionEntity", t => t.PositionId, cascadeDelete: true)
                .Index(t => t.PersonGuid)
                .Index(t => t.PositionId);
            
            CreateTable(
                    "dbo.PersonEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            PersonGuid = c.Guid(nullable: false),
                            FirstName = c.String(),
                            MiddleName = c.String(),
                            LastName = c.String(),
                            LoginId = c.String(nullable: false, maxLength: 50),
                            PrimaryPersonRoleId = c.Int(nullable: false),
                            PrimaryPersonPositionGuid = c.Guid(),
                        })
                .PrimaryKey(t => t.PersonGuid)
                .ForeignKey("dbo.RoleEntity", t => t.PrimaryPersonRoleId)
                .Index(t => t.LoginId)
                .Index(t => t.PrimaryPersonRoleId);
            
            CreateTable(
                    "dbo.RoleEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            RoleId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.RoleId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.RoleSecurityActionEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            RoleId = c.Int(nullable: false),
                            SecurityActionId = c.Int(nullable: false),
                        })
                .PrimaryKey(t => new { t.RoleId, t.SecurityActionId })
                .ForeignKey("dbo.RoleEntity", t => t.RoleId, cascadeDelete: true)
                .ForeignKey("dbo.SecurityActionEntity", t => t.SecurityActionId, cascadeDelete: true)
                .Index(t => t.RoleId)
                .Index(t => t.SecurityActionId);
            
            CreateTable(
                    "dbo.SecurityActionEntity",
                    c => new
                        {
                            SecurityActionId = c.Int(nullable: false, identity: true),
                            ApplicationId = c.Int(nullable: false),
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.SecurityActionId)
                .ForeignKey("dbo.ApplicationEntity", t => t.ApplicationId, cascadeDelete: true)
                .Index(t => t.ApplicationId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillBatchItemEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillBatchItemGuid = c.Guid(nullable: false),
                            WaybillBatchGuid = c.Guid(nullable: false),
                            WaybillGuid = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => t.WaybillBatchItemGuid)
                .ForeignKey("dbo.WaybillBatchEntity", t => t.WaybillBatchGuid, cascadeDelete: true)
                .ForeignKey("dbo.WaybillEntity", t => t.WaybillGuid, cascadeDelete: true)
                .Index(t => t.WaybillBatchGuid)
                .Index(t => t.WaybillGuid);
            
            CreateTable(
                    "dbo.WaybillBatchEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillBatchGuid = c.Guid(nullable: false),
                            WaybillBatchTypeId = c.Int(nullable: false),
                            WaybillBatchStateId = c.Int(nullable: false),
                            OriginatorWaybillBatchGuid = c.Guid(),
                            OriginatorWaybillBatchItemGuid = c.Guid(),
                            BatchDate = c.DateTime(nullable: false, precision: 7),
                            BatchGeneratedDate = c.DateTime(nullable: false, precision: 7),
                            BatchGeneratorPersonPositionGuid = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => t.WaybillBatchGuid)
                .ForeignKey("dbo.PersonPositionEntity", t => t.BatchGeneratorPersonPositionGuid)
                .ForeignKey("dbo.WaybillBatchEntity", t => t.OriginatorWaybillBatchGuid)
                .ForeignKey("dbo.WaybillBatchItemEntity", t => t.OriginatorWaybillBatchItemGuid)
                .ForeignKey("dbo.WaybillBatchStateEntity", t => t.WaybillBatchStateId)
                .ForeignKey("dbo.WaybillBatchTypeEntity", t => t.WaybillBatchTypeId)
                .Index(t => t.WaybillBatchTypeId)
                .Index(t => t.WaybillBatchStateId)
                .Index(t => t.OriginatorWaybillBatchGuid)
                .Index(t => t.OriginatorWaybillBatchItemGuid)
                .Index(t => t.BatchGeneratorPersonPositionGuid);
            
            CreateTable(
                    "dbo.WaybillBatchStateEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillBatchStateId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.WaybillBatchStateId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillBatchTypeEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillBatchTypeId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.WaybillBatchTypeId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillGuid = c.Guid(nullable: false),
                            WaybillTypeId = c.Int(nullable: false),
                            ClientName = c.String(maxLength: 50),
                            Title = c.String(nullable: false, maxLength: 50),
                            WaybillDate = c.DateTime(nullable: false, precision: 7),
                            WaybillGeneratedDate = c.DateTime(nullable: false, precision: 7),
                            WaybillGeneratorPersonPositionGuid = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => t.WaybillGuid)
                .ForeignKey("dbo.PersonPositionEntity", t => t.WaybillGeneratorPersonPositionGuid)
                .ForeignKey("dbo.WaybillTypeEntity", t => t.WaybillTypeId, cascadeDelete: true)
                .Index(t => t.WaybillTypeId)
                .Index(t => t.WaybillGeneratorPersonPositionGuid);
            
            CreateTable(
                    "dbo.WaybillTypeEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillTypeId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.WaybillTypeId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillStateChangeTypeEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillStateChangeTypeId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.WaybillStateChangeTypeId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillStateEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillStateId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.WaybillStateId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.PositionEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            PositionId = c.Int(nullable: false, identity: true),
                            Name = c.String(nullable: false, maxLength: 50),
                            Description = c.String(),
                        })
                .PrimaryKey(t => t.PositionId)
                .Index(t => t.Name, unique: true);
            
            CreateTable(
                    "dbo.WaybillBatchPersonPositionStakeholderEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillBatchGuid = c.Guid(nullable: false),
                            PersonPositionGuid = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => new { t.WaybillBatchGuid, t.PersonPositionGuid })
                .ForeignKey("dbo.WaybillBatchEntity", t => t.WaybillBatchGuid)
                .ForeignKey("dbo.PersonPositionEntity", t => t.PersonPositionGuid)
                .Index(t => t.WaybillBatchGuid)
                .Index(t => t.PersonPositionGuid);
            
            CreateTable(
                    "dbo.WaybillPersonPositionStakeholderEntity",
                    c => new
                        {
                            RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                            WaybillGuid = c.Guid(nullable: false),
                            PersonPositionGuid = c.Guid(nullable: false),
                        })
                .PrimaryKey(t => new { t.WaybillGuid, t.PersonPositionGuid })
                .ForeignKey("dbo.WaybillEntity", t => t.WaybillGuid)
                .ForeignKey("dbo.PersonPositionEntity", t => t.PersonPositionGuid)
                .Index(t => t.WaybillGuid)
                .Index(t => t.PersonPositionGuid);
            
        }
    }
}
