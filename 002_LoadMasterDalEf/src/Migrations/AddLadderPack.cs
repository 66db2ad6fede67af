/*
 * Adds three non-nullable LoadOptions columns on upgrade and drops them again, in reverse order,
 * on downgrade.
 */
using System;
using System.Data.Entity.Migrations;

namespace LoadMaster.DalEf.Migrations {
    public partial class AddLadderPack : DbMigration {
        public override void Up() {
            // Each default fills the column for existing rows, so adding a non-nullable column to
            // a populated table works.
            AddColumn("dbo.LoadOptions", "LadderPackMode", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.LoadOptions", "LadderLength", c => c.Single(nullable: false, defaultValue: 0));
            AddColumn("dbo.LoadOptions", "LadderHeight", c => c.Single(nullable: false, defaultValue: 0));
        }

        public override void Down() {
            DropColumn("dbo.LoadOptions", "LadderHeight");
            DropColumn("dbo.LoadOptions", "LadderLength");
            DropColumn("dbo.LoadOptions", "LadderPackMode");
        }
    }
}
