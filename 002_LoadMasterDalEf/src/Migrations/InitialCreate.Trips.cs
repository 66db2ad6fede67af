/*
 * Defines the database schema step that the EF6 migrations runner applies as one unit, using the
 * DbMigration helpers to emit SQL Server DDL. Up builds four tables (vehicles, drivers, locations
 * and trip requests), each keyed by a Guid and carrying a database-maintained rowversion column.
 * Trip requests also reference ASP.NET Identity users through a foreign key and an index on that
 * key. Down undoes the same objects in reverse, removing dependent constraints before the tables
 * that own them.
 */
namespace LoadMaster.DalEf.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// Runs only when the database is moved forward past this migration, and every table it
        /// creates must not already exist. dbo.AspNetUsers must exist before this runs, or adding
        /// the TripRequests foreign key fails.
        /// </summary>
        public override void Up()
        {
            // Each lambda property becomes one column of that name. Passing nullable: false yields
            // NOT NULL, while calls such as c.Single() with no argument leave the column nullable.
            // So HomeLatitude and HomeLongitude may be empty, but every other numeric column must
            // be given a value on insert.
            CreateTable(
                "dbo.Vehicles",
                c => new
                    {
                        VehicleID = c.Guid(nullable: false),
                        Guid = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(maxLength: 512),
                        Latitude = c.Single(nullable: false),
                        Longitude = c.Single(nullable: false),
                        LocationTimestamp = c.Single(nullable: false),
                        Speed = c.Single(nullable: false),
                        LoadCapacity = c.Int(nullable: false),
                        LoadCapacityWithPassenger = c.Int(nullable: false),
                        Altitude = c.Single(nullable: false),
                        Course = c.Single(nullable: false),
                        HorizontalAccuracy = c.Single(nullable: false),
                        VerticalAccuracy = c.Single(nullable: false),
                        Length = c.Single(nullable: false),
                        Width = c.Single(nullable: false),
                        Height = c.Single(nullable: false),
                        Weight = c.Single(nullable: false),
                        FuelLevel = c.Single(nullable: false),
                        Odometer = c.Single(nullable: false),
                        VehicleStatus = c.Int(nullable: false),
                        NextHopTimestamp = c.Single(nullable: false),
                        PreviousHopTimestamp = c.Single(nullable: false),
                        EngineHours = c.Single(nullable: false),
                        TripDistance = c.Single(nullable: false),
                        TripDuration = c.Single(nullable: false),
                        HomeLatitude = c.Single(),
                        HomeLongitude = c.Single(),
                        RowTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.VehicleID);
            
            // The driver table keeps Name as NOT NULL with at most 255 characters, so inserting a
            // null or a 256-character name fails at the database. The six numbered option groups
            // each repeat the same four columns. The Enabled, Required, Count and Rate columns are
            // all NOT NULL, so an insert must set all 24 of them.
            CreateTable(
                "dbo.Drivers",
                c => new
                    {
                        DriverID = c.Guid(nullable: false),
                        Guid = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        IdentityNumber = c.String(maxLength: 512),
                        LoadCapacity = c.Int(nullable: false),
                        LoadCapacityWithPassenger = c.Int(nullable: false),
                        Rating = c.Single(nullable: false),
                        DriverStatus = c.Int(nullable: false),
                        VehicleRegistration = c.String(maxLength: 255),
                        VehicleYear = c.Int(nullable: false),
                        VehicleMake = c.String(maxLength: 255),
                        VehicleSeats = c.Int(nullable: false),
                        VehicleModel = c.String(maxLength: 255),
                        VehicleColour = c.String(maxLength: 255),
                        IsActive = c.Boolean(nullable: false),
                        ZoneNumber = c.Int(nullable: false),
                        ZonePosition = c.Int(nullable: false),
                        Latitude = c.Single(nullable: false),
                        Longitude = c.Single(nullable: false),
                        LocationTimestamp = c.Single(nullable: false),
                        Speed = c.Single(nullable: false),
                        JobsAccepted = c.Int(nullable: false),
                        JobsRejected = c.Int(nullable: false),
                        IsHop = c.Boolean(nullable: false),
                        ProtocolVersion = c.String(maxLength: 4000),
                        PreferredVehicleType = c.Int(nullable: false),
                        Niceness = c.Int(nullable: false),
                        DefaultOptionCount = c.Int(nullable: false),
                        DefaultOptionRate = c.Single(nullable: false),
                        Option1Enabled = c.Boolean(nullable: false),
                        Option1Required = c.Boolean(nullable: false),
                        Option1Count = c.Int(nullable: false),
                        Option1Rate = c.Single(nullable: false),
                        Option2Enabled = c.Boolean(nullable: false),
                        Option2Required = c.Boolean(nullable: false),
                        Option2Count = c.Int(nullable: false),
                        Option2Rate = c.Single(nullable: false),
                        Option3Enabled = c.Boolean(nullable: false),
                        Option3Required = c.Boolean(nullable: false),
                        Option3Count = c.Int(nullable: false),
                        Option3Rate = c.Single(nullable: false),
                        Option4Enabled = c.Boolean(nullable: false),
                        Option4Required = c.Boolean(nullable: false),
                        Option4Count = c.Int(nullable: false),
                        Option4Rate = c.Single(nullable: false),
                        Option5Enabled = c.Boolean(nullable: false),
                        Option5Required = c.Boolean(nullable: false),
                        Option5Count = c.Int(nullable: false),
                        Option5Rate = c.Single(nullable: false),
                        Option6Enabled = c.Boolean(nullable: false),
                        Option6Required = c.Boolean(nullable: false),
                        Option6Count = c.Int(nullable: false),
                        Option6Rate = c.Single(nullable: false),
                        CurrentTripRequestID = c.Guid(),
                        RowTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.DriverID);
            
            // Only LocationName, LocationCode, the key, Guid and RowTimestamp are NOT NULL here.
            // Boundary corners, label point, centre point, address, time zone offset and
            // IsViewable may all be left empty. ParentLocationID and LocationCategoryID are plain
            // nullable Guids with no foreign key, so the database does not enforce a parent or
            // category row.
            CreateTable(
                "dbo.Locations",
                c => new
                    {
                        LocationID = c.Guid(nullable: false),
                        LocationName = c.String(nullable: false, maxLength: 255),
                        LocationCode = c.String(nullable: false, maxLength: 255),
                        AlternateLocationCode = c.String(maxLength: 255),
                        LocationCategoryID = c.Guid(),
                        ParentLocationID = c.Guid(),
                        BoundaryBLLatitude = c.Single(),
                        BoundaryBLLongitude = c.Single(),
                        BoundaryBRLatitude = c.Single(),
                        BoundaryBRLongitude = c.Single(),
                        BoundaryTRLatitude = c.Single(),
                        BoundaryTRLongitude = c.Single(),
                        BoundaryTLLatitude = c.Single(),
                        BoundaryTLLongitude = c.Single(),
                        LabelLatitude = c.Single(),
                        LabelLongitude = c.Single(),
                        Latitude = c.Single(),
                        Longitude = c.Single(),
                        Address = c.String(maxLength: 255),
                        TimeZoneOffset = c.Single(),
                        IsViewable = c.Boolean(),
                        Guid = c.Guid(nullable: false),
                        RowTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.LocationID);
            
            // The trip request table holds each request's position, capacity and status, plus
            // several text columns. RemoteJobJSON, RemoteActionError and ExternalCustomerCode use
            // unicode: false with store type text, so they become non-Unicode text columns with no
            // length limit. The string columns given maxLength are instead capped, for example
            // ProtocolVersion at 4000 characters.
            CreateTable(
                "dbo.TripRequests",
                c => new
                    {
                        TripRequestID = c.Guid(nullable: false),
                        VestigialJobNumber = c.Int(nullable: false),
                        Version = c.Int(nullable: false),
                        OrginatorLatitude = c.Single(),
                        OrginatorLongitude = c.Single(),
                        IsActive = c.Boolean(nullable: false),
                        IsCompleted = c.Boolean(nullable: false),
                        IsAssigned = c.Boolean(nullable: false),
                        Latitude = c.Single(nullable: false),
                        Longitude = c.Single(nullable: false),
                        LocationTimestamp = c.Single(nullable: false),
                        LoadCapacity = c.Int(nullable: false),
                        LoadCapacityWithPassenger = c.Int(nullable: false),
                        Speed = c.Single(nullable: false),
                        Altitude = c.Single(nullable: false),
                        Course = c.Single(nullable: false),
                        HorizontalAccuracy = c.Single(nullable: false),
                        VerticalAccuracy = c.Single(nullable: false),
                        NextHopTimestamp = c.Single(nullable: false),
                        NextHopGuid = c.Single(nullable: false),
                        PreviousHopTimestamp = c.Single(nullable: false),
                        PreviousHopGuid = c.Single(nullable: false),
                        IsHop = c.Boolean(nullable: false),
                        ProtocolVersion = c.String(maxLength: 4000),
                        PreferredVehicleType = c.Int(nullable: false),
                        Niceness = c.Int(nullable: false),
                        NumResponsePackets = c.Int(nullable: false),
                        RemoteJobID = c.Guid(nullable: false),
                        RemoteJobNumber = c.Int(nullable: false),
                        RemoteJobJSON = c.String(unicode: false, storeType: "text"),
                        RemoteActionPending = c.Boolean(nullable: false),
                        RemoteActionType = c.Int(nullable: false),
                        RemoteActionError = c.String(unicode: false, storeType: "text"),
                        PassengerCount = c.Int(nullable: false),
                        JobStatusAckPacketID = c.Guid(nullable: false),
                        JobStatus = c.Int(nullable: false),
                        ExternalCustomerCode = c.String(unicode: false, storeType: "text"),
                        CancelRequest = c.Boolean(nullable: false),
                        MeterFirstRun = c.Boolean(nullable: false),
                        IsCashJob = c.Boolean(nullable: false),
                        IdentityUser_Id = c.String(maxLength: 128),
                        Guid = c.Guid(nullable: false),
                        RowTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "timestamp"),
                    })
                .PrimaryKey(t => t.TripRequestID)
                .ForeignKey("dbo.AspNetUsers", t => t.IdentityUser_Id);
            
            // Indexing the foreign key column speeds up lookups of a user's trip requests and the
            // reference checks run when users are deleted. Down has to drop this index by name
            // before the table can go.
            CreateIndex("dbo.TripRequests", "IdentityUser_Id");
        }
        
        /// <summary>
        /// Runs when the database is rolled back below this migration and removes everything Up
        /// created. Any rows stored in these four tables are lost.
        /// </summary>
        public override void Down()
        {
            // The constraint is removed first so that nothing still ties dbo.TripRequests to
            // dbo.AspNetUsers when the table is dropped. The user table itself is left untouched.
            DropForeignKey("dbo.TripRequests", "IdentityUser_Id", "dbo.AspNetUsers");
            DropIndex("dbo.TripRequests", new[] { "IdentityUser_Id" });
            // Tables are dropped in the reverse of the order Up created them. Up declares no
            // foreign keys among these four tables, so only the TripRequests constraint removed
            // above governs the order.
            DropTable("dbo.TripRequests");
            DropTable("dbo.Locations");
            DropTable("dbo.Drivers");
            DropTable("dbo.Vehicles");
        }
    }
}
