using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using LoadMaster.DataAccess;

namespace LoadMaster.Identity
{
    /// <summary>
    /// Context for the companies (subscriptions), their members, roles and profiles.
    /// </summary>
    public class ApplicationDbContext : DbContext
    {
        public ApplicationDbContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }

        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Role> Roles { get; set; }
        public virtual DbSet<Subscription> Subscriptions { get; set; }
        public virtual DbSet<Profile> Profiles { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // One user has zero or one profile, and a profile always needs its user.
            // Profile.UserID is both its key and the foreign key to User.Id, so the two stay the
            // same length (128).
            modelBuilder.Entity<User>()
                .HasOptional(e => e.Profile)
                .WithRequired();

            // Many-to-many with no join entity; Entity Framework keeps the pairs in a link table
            // of its own.
            modelBuilder.Entity<User>()
                .HasMany(e => e.Roles)
                .WithMany(e => e.Users);

            // Each user belongs to exactly one subscription through SubscriptionID. The relation
            // is required, so by Entity Framework's cascade convention deleting a subscription
            // deletes its users.
            modelBuilder.Entity<Subscription>()
                .HasMany(e => e.Users)
                .WithRequired(e => e.Subscription)
                .HasForeignKey(e => e.SubscriptionID);

            // The initializer is static and holds for every ApplicationDbContext in the process,
            // not only this instance.
            System.Data.Entity.Database.SetInitializer(new IdentityDBInitializer());
        }

        /// <summary>
        /// Creates the database on first use with one row for each role the program names.
        /// </summary>
        public class IdentityDBInitializer : CreateDatabaseIfNotExists<ApplicationDbContext>
        {
            /// <summary>
            /// Runs only when the database has just been created, so role names added to RoleTypes
            /// later never reach an existing database.
            /// </summary>
            protected override void Seed(ApplicationDbContext context)
            {
                // Distinct drops the repeated names that enum members sharing one number would
                // give.
                foreach (var name in Enum.GetValues(typeof(RoleTypes)).Cast<RoleTypes>().Select(r => r.ToString()).Distinct())
                {
                    // Ids are new random GUIDs and differ per database, so find a role by Name.
                    context.Roles.Add(new Role { Id = Guid.NewGuid().ToString(), Name = name });
                }
                context.SaveChanges();
                base.Seed(context);
            }
        }
    }

    /// <summary>
    /// A member of a company, who signs in by user name.
    /// </summary>
    public class User
    {
        public User()
        {
            Roles = new HashSet<Role>();
        }

        [Key, StringLength(128)]
        public string Id { get; set; }

        [Required, StringLength(256)]
        public string UserName { get; set; }

        public string PasswordHash { get; set; }

        public Guid SubscriptionID { get; set; }

        public virtual Subscription Subscription { get; set; }
        public virtual Profile Profile { get; set; }
        public virtual ICollection<Role> Roles { get; set; }
    }

    public class Role
    {
        public Role()
        {
            Users = new HashSet<User>();
        }

        [Key, StringLength(128)]
        public string Id { get; set; }

        [Required, StringLength(256)]
        public string Name { get; set; }

        public virtual ICollection<User> Users { get; set; }
    }

    /// <summary>
    /// A registered company; its ID is the subscriber id that the business data is kept under.
    /// </summary>
    public class Subscription
    {
        public Subscription()
        {
            Users = new HashSet<User>();
        }

        public Guid ID { get; set; }

        [StringLength(256)]
        public string AdminMail { get; set; }

        [StringLength(256)]
        public string CompanyName { get; set; }

        [StringLength(256)]
        public string Contact { get; set; }

        public virtual ICollection<User> Users { get; set; }
    }

    /// <summary>
    /// A member's display settings; keyed by the member's id.
    /// </summary>
    public class Profile
    {
        [Key, StringLength(128)]
        public string UserID { get; set; }

        public int SizeIndex { get; set; }

        public int weightIndex { get; set; }

        [StringLength(32)]
        public string Cultrue { get; set; }

        [StringLength(64)]
        public string Theme { get; set; }
    }
}
