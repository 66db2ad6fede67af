namespace LoadMaster.DalEf
{
    using System.Data.EntityClient;
    using System.Data.Objects;
    using LoadMaster.DalEf;
    
    /// <summary>
    /// Object context for the subscription model: users, roles, profiles, memberships,
    /// subscriptions, accounts and service records. One instance tracks changes until SaveChanges.
    /// </summary>
    public class SubscriptionEntities : ObjectContext
    {
        /// <summary>
        /// Backing fields for the entity sets. Each stays null until its property is first read.
        /// </summary>
        private ObjectSet<MemberInTenant> _MemberInTenants;
        private ObjectSet<Subscription> _Subscriptions;
        private ObjectSet<UserProfile> _UserProfiles;
        private ObjectSet<Account> _Accounts;
        private ObjectSet<ServiceRecord> _ServiceRecords;
        private ObjectSet<User> _Users;
        private ObjectSet<UserInRole> _UserInRoles;

        #region Constructors
    
        /// <summary>
        /// Reads the connection string named SubscriptionEntities from the application
        /// configuration. All three constructors pass "SubscriptionEntities" as the default
        /// container name, which must match the entity container in the model.
        /// </summary>
        public SubscriptionEntities()
            : base("name=SubscriptionEntities", "SubscriptionEntities")
        {
            // Lazy loading lets navigation properties load on first access, which requires the
            // context to still be undisposed at that point.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Takes a full entity connection string, including its metadata and provider parts.
        /// </summary>
        public SubscriptionEntities(string connectionString)
            : base(connectionString, "SubscriptionEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Reuses an existing EntityConnection instead of building one from configuration.
        /// </summary>
        public SubscriptionEntities(EntityConnection connection)
            : base(connection, "SubscriptionEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #endregion


        #region ObjectSet Properties
    
        public ObjectSet<MemberInTenant> MemberInTenants
        {
            get
            {
                if ((_MemberInTenants == null))
                {
                    // The set is created once per context instance and then reused. The string
                    // must match the entity-set name in the model, or creation fails at runtime.
                    _MemberInTenants = base.CreateObjectSet<MemberInTenant>("MemberInTenants");
                }
                return _MemberInTenants;
            }
        }
    
        public ObjectSet<Subscription> Subscriptions
        {
            get
            {
                if ((_Subscriptions == null))
                {
                    _Subscriptions = base.CreateObjectSet<Subscription>("Subscriptions");
                }
                return _Subscriptions;
            }
        }
    
        public ObjectSet<UserProfile> UserProfiles
        {
            get
            {
                if ((_UserProfiles == null))
                {
                    _UserProfiles = base.CreateObjectSet<UserProfile>("UserProfiles");
                }
                return _UserProfiles;
            }
        }
    
        public ObjectSet<Account> Accounts
        {
            get
            {
                if ((_Accounts == null))
                {
                    _Accounts = base.CreateObjectSet<Account>("Accounts");
                }
                return _Accounts;
            }
        }
    
        public ObjectSet<ServiceRecord> ServiceRecords
        {
            get
            {
                if ((_ServiceRecords == null))
                {
                    _ServiceRecords = base.CreateObjectSet<ServiceRecord>("ServiceRecords");
                }
                return _ServiceRecords;
            }
        }
    
        public ObjectSet<User> Users
        {
            get
            {
                if ((_Users == null))
                {
                    _Users = base.CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }
    
        public ObjectSet<UserInRole> UserInRoles
        {
            get
            {
                if ((_UserInRoles == null))
                {
                    _UserInRoles = base.CreateObjectSet<UserInRole>("UserInRoles");
                }
                return _UserInRoles;
            }
        }

        #endregion


        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the MemberInTenants EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToMemberInTenants(MemberInTenant memberInTenant)
        {
            // The set name is passed as a string and must match the model. AddObject marks the
            // entity as Added, and it is inserted on the next SaveChanges.
            base.AddObject("MemberInTenants", memberInTenant);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Subscriptions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToSubscriptions(Subscription subscription)
        {
            base.AddObject("Subscriptions", subscription);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the UserProfiles EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUserProfiles(UserProfile userProfile)
        {
            base.AddObject("UserProfiles", userProfile);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Accounts EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToAccounts(Account account)
        {
            base.AddObject("Accounts", account);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the ServiceRecords EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToServiceRecords(ServiceRecord serviceRecord)
        {
            base.AddObject("ServiceRecords", serviceRecord);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Users EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the UserInRoles EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUserInRoles(UserInRole userInRole)
        {
            base.AddObject("UserInRoles", userInRole);
        }

        #endregion

    }
}
