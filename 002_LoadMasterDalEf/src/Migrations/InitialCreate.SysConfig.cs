/*
 * Creates the dbo.SysConfig table that holds the seeded configuration rows; Down removes it again.
 */
using System;
using System.Data.Entity.Migrations;
    
namespace LoadMaster.DalEf.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        public override void Up()
        {
            // Key is the primary key and also gets its own index; ID is an identity column but is
            // not the key. Value allows at most 4000 characters and DataType at most 512.
            CreateTable(
                "dbo.SysConfig",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Key = c.String(nullable: false, maxLength: 1024),
                        Value = c.String(nullable: false, maxLength: 4000),
                        DataType = c.String(nullable: false, maxLength: 512),
                        Flag = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 1024),
                        timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.Key)
                .Index(t => t.Key);
            
        }
        
        public override void Down()
        {
            // The index is dropped before its table, the reverse of the order Up creates them.
            DropIndex("dbo.SysConfig", new[] { "Key" });
            DropTable("dbo.SysConfig");
        }
    }
}
