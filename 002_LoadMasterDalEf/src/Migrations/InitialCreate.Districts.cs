/*
 * Creates the database schema for districts as an Entity Framework 6 code-first migration:
 * applying it runs Up, which builds three tables, and reverting it runs Down, which refuses. Up
 * creates dbo.District, dbo.DistrictServiceAddress and dbo.DistrictLoad, each with only a primary
 * key and no foreign keys or indexes. The tables share District_ID as the column that ties them
 * together, but the database does not enforce that link. Each table has a RowVersion timestamp
 * column, and two of them also have a DeletedFlag column.
 */
using System;
using System.Data.Entity.Migrations;

namespace LoadMaster.DalEf.Migrations
{
    public sealed partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// Each CreateTable call only queues a create-table operation; the migration runner turns
        /// them into SQL and runs them after Up returns. No table references another, so their
        /// order has no effect on the result.
        /// </summary>
        public override void Up()
        {
            // District_ID is the key. The non-nullable ChangeDate, Version, LastChanged and
            // DateLastChanged columns have no default value, so every insert must supply them. The
            // SQL Server timestamp (rowversion) store type makes the server fill RowVersion and
            // change it on every insert and update.
            CreateTable(
                "dbo.District",
                c => new
                    {
                        District_ID = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        Objects = c.String(maxLength: 512),
                        Customer_Sale = c.String(maxLength: 255),
                        Schedule = c.String(maxLength: 255),
                        ChangeDate = c.DateTime(nullable: false),
                        Version = c.Int(nullable: false),
                        LastChanged = c.String(nullable: false, maxLength: 255),
                        DateLastChanged = c.DateTime(nullable: false),
                        DeletedFlag = c.Boolean(nullable: false),
                        RowId = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.District_ID);
            
            // The primary key is District_ID alone, so this table can hold at most one row per
            // district. Unlike District, its SID and RowId columns are nullable.
            CreateTable(
                "dbo.DistrictServiceAddress",
                c => new
                    {
                        District_ID = c.Guid(nullable: false),
                        SID = c.Guid(),
                        Name = c.String(nullable: false, maxLength: 255),
                        Objects = c.String(maxLength: 512),
                        OTin = c.Int(nullable: false),
                        OTina = c.Int(nullable: false),
                        OTtype = c.Int(nullable: false),
                        OTkon = c.Single(nullable: false),
                        OTin_ = c.Single(nullable: false),
                        OTin__1 = c.Single(nullable: false),
                        TInumber = c.String(maxLength: 255),
                        TIT = c.Int(nullable: false),
                        TIn = c.Single(nullable: false),
                        TIv = c.Single(nullable: false),
                        TInv = c.Single(nullable: false),
                        TInv_1 = c.Single(nullable: false),
                        TIn_1 = c.Single(nullable: false),
                        TIn_2 = c.Single(nullable: false),
                        TIn_3 = c.Single(nullable: false),
                        TIna = c.Single(nullable: false),
                        TIa = c.Single(nullable: false),
                        TIn_4 = c.Single(nullable: false),
                        SAddress = c.Single(nullable: false),
                        SType = c.Int(nullable: false),
                        SCoef = c.Single(nullable: false),
                        Category = c.Single(nullable: false),
                        Schedule = c.Single(nullable: false),
                        B = c.Single(nullable: false),
                        C = c.Single(nullable: false),
                        D = c.Single(nullable: false),
                        H1 = c.Single(nullable: false),
                        RowId = c.Guid(),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.District_ID);
            
            // Rows are keyed by their own Load_ID, so a district can have many load rows. Nothing
            // in the schema makes Year and Month unique for a district. Parent_ID is the only
            // nullable Guid column here.
            CreateTable(
                "dbo.DistrictLoad",
                c => new
                    {
                        Load_ID = c.Guid(nullable: false),
                        District_ID = c.Guid(nullable: false),
                        Year = c.Int(nullable: false),
                        Month = c.Int(nullable: false),
                        P = c.Single(nullable: false),
                        Q = c.Single(nullable: false),
                        S = c.Single(nullable: false),
                        Type = c.Int(nullable: false),
                        Phase = c.Int(nullable: false),
                        Count = c.Int(nullable: false),
                        U = c.Single(nullable: false),
                        I = c.Single(nullable: false),
                        Cos = c.Single(nullable: false),
                        ServiceAddress_ID = c.Guid(nullable: false),
                        Parent_ID = c.Guid(),
                        DeletedFlag = c.Boolean(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(maxLength: 512),
                        Category = c.Int(nullable: false),
                        Pmax = c.Single(nullable: false),
                        Qmax = c.Single(nullable: false),
                        Smax = c.Single(nullable: false),
                        Schedule = c.Int(nullable: false),
                        Coef = c.Single(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.Load_ID);
        }
        
        /// <summary>
        /// Reverting to before this migration, for example by targeting migration 0, reaches this
        /// method and fails, so the tables can only be removed outside the migration runner.
        /// </summary>
        public override void Down()
        {
            throw new NotSupportedException("This is an initial schema creation migration. Cannot undo it.");
        }
    }
}
