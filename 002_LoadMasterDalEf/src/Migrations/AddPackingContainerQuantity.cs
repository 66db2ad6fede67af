/*
 * Adds a non-nullable integer column to PackingContainers, and Down removes it again.
 */
using System.Data.Entity.Migrations;

namespace LoadMaster.DalEf.Migrations {
    public partial class AddPackingContainerQuantity : DbMigration {
        public override void Up() {
            // Existing rows get 10000 as their value.
            AddColumn("dbo.PackingContainers", "Quanity", c => c.Int(nullable: false, defaultValue: 10000));
        }

        public override void Down() {
            DropColumn("dbo.PackingContainers", "Quanity");
        }
    }
}
