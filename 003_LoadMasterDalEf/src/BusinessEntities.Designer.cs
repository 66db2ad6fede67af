using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace LoadMaster.DalEf
{
    public class BusinessEntities : ObjectContext
    {

        #region Constructors
    
        /// <summary>
        /// Initializes a new BusinessEntities object using the connection
        /// string found in the 'BusinessEntities' section of the application
        /// configuration file.
        /// </summary>
        public BusinessEntities() : 
                base("name=BusinessEntities", "BusinessEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }


        /// <summary>
        /// Initialize a new BusinessEntities object.
        /// </summary>
        public BusinessEntities(string connectionString) : 
                base(connectionString, "BusinessEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }


        /// <summary>
        /// Initialize a new BusinessEntities object.
        /// </summary>
        public BusinessEntities(EntityConnection connection) : 
                base(connection, "BusinessEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        #endregion

        #region ObjectSet Properties
        private ObjectSet<CaseRelation> _CaseRelations;

        public ObjectSet<CaseRelation> CaseRelations
        {
            get
            {
    		    if ((_CaseRelations == null))
                {
                    _CaseRelations = base.CreateObjectSet<CaseRelation>("CaseRelations");
                }
                return _CaseRelations;
            }
        } 
    	private ObjectSet<ContainerType> _ContainerTypes;

        public ObjectSet<ContainerType> ContainerTypes
        {
            get
            {
    		    if ((_ContainerTypes == null))
                {
                    _ContainerTypes = base.CreateObjectSet<ContainerType>("ContainerTypes");
                }
                return _ContainerTypes;
            }
        } 
    	private ObjectSet<GoodsType> _GoodsTypes;

        public ObjectSet<GoodsType> GoodsTypes
        {
            get
            {
    		    if ((_GoodsTypes == null))
                {
                    _GoodsTypes = base.CreateObjectSet<GoodsType>("GoodsTypes");
                }
                return _GoodsTypes;
            }
        } 
    	private ObjectSet<LoadOption> _LoadOptions;

        public ObjectSet<LoadOption> LoadOptions
        {
            get
            {
    		    if ((_LoadOptions == null))
                {
                    _LoadOptions = base.CreateObjectSet<LoadOption>("LoadOptions");
                }
                return _LoadOptions;
            }
        } 
    	private ObjectSet<PackedBlock> _PackedBlocks;

        public ObjectSet<PackedBlock> PackedBlocks
        {
            get
            {
    		    if ((_PackedBlocks == null))
                {
                    _PackedBlocks = base.CreateObjectSet<PackedBlock>("PackedBlocks");
                }
                return _PackedBlocks;
            }
        } 
    	private ObjectSet<PackedUnit> _PackedUnits;

        public ObjectSet<PackedUnit> PackedUnits
        {
            get
            {
    		    if ((_PackedUnits == null))
                {
                    _PackedUnits = base.CreateObjectSet<PackedUnit>("PackedUnits");
                }
                return _PackedUnits;
            }
        } 
    	private ObjectSet<PackingContainer> _PackingContainers;

        public ObjectSet<PackingContainer> PackingContainers
        {
            get
            {
    		    if ((_PackingContainers == null))
                {
                    _PackingContainers = base.CreateObjectSet<PackingContainer>("PackingContainers");
                }
                return _PackingContainers;
            }
        } 
    	private ObjectSet<PackingGood> _PackingGoods;

        public ObjectSet<PackingGood> PackingGoods
        {
            get
            {
    		    if ((_PackingGoods == null))
                {
                    _PackingGoods = base.CreateObjectSet<PackingGood>("PackingGoods");
                }
                return _PackingGoods;
            }
        } 
    	private ObjectSet<sysdiagram> _sysdiagrams;

        public ObjectSet<sysdiagram> sysdiagrams
        {
            get
            {
    		    if ((_sysdiagrams == null))
                {
                    _sysdiagrams = base.CreateObjectSet<sysdiagram>("sysdiagrams");
                }
                return _sysdiagrams;
            }
        } 
    	private ObjectSet<Task> _Tasks;

        public ObjectSet<Task> Tasks
        {
            get
            {
    		    if ((_Tasks == null))
                {
                    _Tasks = base.CreateObjectSet<Task>("Tasks");
                }
                return _Tasks;
            }
        }

        #endregion

        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the CaseRelations EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToCaseRelations(CaseRelation caseRelation)
        {
            base.AddObject("CaseRelations", caseRelation);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the ContainerTypes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToContainerTypes(ContainerType containerType)
        {
            base.AddObject("ContainerTypes", containerType);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the GoodsTypes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToGoodsTypes(GoodsType goodsType)
        {
            base.AddObject("GoodsTypes", goodsType);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the LoadOptions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToLoadOptions(LoadOption loadOption)
        {
            base.AddObject("LoadOptions", loadOption);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PackedBlocks EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPackedBlocks(PackedBlock packedBlock)
        {
            base.AddObject("PackedBlocks", packedBlock);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PackedUnits EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPackedUnits(PackedUnit packedUnit)
        {
            base.AddObject("PackedUnits", packedUnit);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PackingContainers EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPackingContainers(PackingContainer packingContainer)
        {
            base.AddObject("PackingContainers", packingContainer);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PackingGoods EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPackingGoods(PackingGood packingGood)
        {
            base.AddObject("PackingGoods", packingGood);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the sysdiagrams EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosysdiagrams(sysdiagram sysdiagram)
        {
            base.AddObject("sysdiagrams", sysdiagram);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Tasks EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToTasks(Task task)
        {
            base.AddObject("Tasks", task);
        }

        #endregion

    }
}
