/*
 * Reads and writes a task's loading option rows through the Entity Framework object context,
 * copying every column between the LoadOption entity and LoadingOptionsDto by hand. Each method
 * gets its own context from CSLA's ObjectContextManager and releases it at the end of its using
 * block. FetchList returns all of a task's rows ordered by LoadStage. Insert, Update and Delete
 * each act on one row by ID. Insert and Update copy LastChanged back into the DTO after saving.
 * Update refuses to write when the caller's LastChanged does not match the stored one, so a DTO to
 * be updated should come from FetchList or an earlier save.
 */
using System; 
using Csla; 
using Csla.Data; 
using System.Collections.Generic; 
using System.Linq;
namespace LoadMaster.DalEf { 
	public class LoadingOptionsDal : Dal.ILoadingOptionsDal 
	{
		/// <summary>
		/// Returns an empty list, not null, when the task has no option rows. Some DTO and entity
		/// names differ slightly, for example AllowMixGroupsInOneContainer maps to
		/// AllowMixGroupInOneContainer. A new column must therefore be added by its exact name on
		/// both sides here, in Insert and in Update.
		/// </summary>
		public IEnumerable<Dal.LoadingOptionsDto> FetchList(Guid taskRef) { 
			// The query is run into a list inside the using block, while the context is still held.
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				return ctx.ObjectContext.LoadOptions.Where(r => r.TaskRef == taskRef).OrderBy(r => r.LoadStage).Select(r => new Dal.LoadingOptionsDto() { TaskRef = r.TaskRef, ID = r.ID, LoadStage = r.LoadStage, ContainerSelectMode = r.ContainerSelectMode, PileMode = r.PileMode, RestLayerMode = r.RestLayerMode, PreferStand = r.PreferStand, PreferUnitLoad = r.PreferUnitLoad, RequiredMinVolRateForMakeUnitLoad = r.RequiredMinVolRateForMakeUnitLoad, XInterlace = r.XInterlace, ZInterlace = r.ZInterlace, AllowMixGroupsInOneContainer = r.AllowMixGroupInOneContainer, AllowDivideGroupToMultiContainer = r.AllowDivideGroupToMultiContainer, CombineDepth = r.CombineDepth, LimitSectionSize = r.LimitSectionSize, MaxSectionSize = r.MaxSectionSize, FloorLoading = r.FloorLoading, MaxSizeExtendBackward = r.MaxSizeExtendBackward, RequiredMinLayerAreaRate = r.RequiredMinLayerAreaRate, MaxDiscrepancyCanIgnore = r.MaxDiscrepancyCanIgnore, AllowPalletPileEachOther = r.AllowPalletPileEachOther, PileSameTypePalletFirst = r.PileSameTypePalletFirst, RequiredOverlapRateForPilingPallet = r.RequiredOverlapRateForPilingPallet, RequiredMinMixPalletHeight = r.RequiredMinMixPalletHeight, DefaultBearingLevelForMixPallet = r.DefaultBearingLevelForMixPallet, AllowNakedGoodsDirectlyIntoContainer = r.AllowNakedGoodsDirectlyIntoContainer, PutNakedGoodsOnTheTopOfPallet = r.PutNakedGoodsOnTheTopOfPallet, PutNakedGoodsBetweenPallet = r.PutNakedGoodsBetweenPallet, DividUnitPalletToFill = r.DividUnitPalletToFill, LastChanged = r.LastChanged }).ToList(); 
			}
		} 
		 
		/// <summary>
		/// The caller supplies ID and TaskRef; no key is generated here.
		/// </summary>
		public void Insert(Dal.LoadingOptionsDto item) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				// The braces after the constructor are a plain block, not an object initializer,
				// so these assignments run one by one on obj before it is added to the context.
				var obj = new LoadOption(); { obj.TaskRef = item.TaskRef; obj.ID = item.ID; obj.LoadStage = item.LoadStage; obj.ContainerSelectMode = item.ContainerSelectMode; obj.PileMode = item.PileMode; obj.CombineDepth = item.CombineDepth; obj.RestLayerMode = item.RestLayerMode;  obj.PreferStand = item.PreferStand;  obj.XInterlace = item.XInterlace; obj.ZInterlace = item.ZInterlace; obj.PreferUnitLoad = item.PreferUnitLoad; obj.RequiredMinVolRateForMakeUnitLoad = item.RequiredMinVolRateForMakeUnitLoad; obj.AllowMixGroupInOneContainer = item.AllowMixGroupsInOneContainer; obj.AllowDivideGroupToMultiContainer = item.AllowDivideGroupToMultiContainer; obj.LimitSectionSize = item.LimitSectionSize; obj.MaxSectionSize = item.MaxSectionSize; obj.FloorLoading = item.FloorLoading; obj.MaxSizeExtendBackward = item.MaxSizeExtendBackward; obj.RequiredMinLayerAreaRate = item.RequiredMinLayerAreaRate; obj.MaxDiscrepancyCanIgnore = item.MaxDiscrepancyCanIgnore; obj.RequiredMinMixPalletHeight = item.RequiredMinMixPalletHeight; obj.AllowPalletPileEachOther = item.AllowPalletPileEachOther; obj.PileSameTypePalletFirst = item.PileSameTypePalletFirst; obj.RequiredOverlapRateForPilingPallet = item.RequiredOverlapRateForPilingPallet; obj.DefaultBearingLevelForMixPallet = item.DefaultBearingLevelForMixPallet; obj.AllowNakedGoodsDirectlyIntoContainer = item.AllowNakedGoodsDirectlyIntoContainer; obj.PutNakedGoodsOnTheTopOfPallet = item.PutNakedGoodsOnTheTopOfPallet; obj.PutNakedGoodsBetweenPallet = item.PutNakedGoodsBetweenPallet; obj.DividUnitPalletToFill = item.DividUnitPalletToFill;  obj.LastChanged = item.LastChanged; }
  
				// AddToLoadOptions only marks the entity as added; nothing is written until
				// SaveChanges on the next line.
				ctx.ObjectContext.AddToLoadOptions(obj);
				ctx.ObjectContext.SaveChanges();
				// Hands the LastChanged the entity holds after the save back to the caller, who
				// needs it for a later Update.
				item.LastChanged = obj.LastChanged;
			}
		} 
		 
		public void Update(Dal.LoadingOptionsDto item) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				// Looks the row up by ID alone. TaskRef from the DTO is neither checked nor
				// copied, so an update cannot move a row to another task.
				var obj = ctx.ObjectContext.LoadOptions.Where(r => r.ID == item.ID).FirstOrDefault();
  
				if (obj == null) { 
					throw new Dal.DataNotFoundException("LoadOptions"); 
				} 
				 
				// The stored row must still carry the LastChanged the caller read. If another
				// writer saved in between, ConcurrencyException is thrown before any property is
				// touched.
				if (!obj.LastChanged.Matches(item.LastChanged)) { 
					throw new Dal.ConcurrencyException("LoadOptions"); 
				} 
				 
		// ID and TaskRef stay as stored; every other column is overwritten from the DTO, including
		// ones the caller left unchanged.
		obj.LoadStage = item.LoadStage; 
		obj.ContainerSelectMode = item.ContainerSelectMode; 
		obj.PileMode = item.PileMode; 
		obj.CombineDepth = item.CombineDepth; 
		obj.RestLayerMode = item.RestLayerMode; 
		obj.PreferStand = item.PreferStand; 
		obj.PreferUnitLoad = item.PreferUnitLoad; 
		obj.RequiredMinVolRateForMakeUnitLoad = item.RequiredMinVolRateForMakeUnitLoad; 
		obj.XInterlace = item.XInterlace; 
		obj.ZInterlace = item.ZInterlace; 
		obj.AllowMixGroupInOneContainer = item.AllowMixGroupsInOneContainer; 
		obj.AllowDivideGroupToMultiContainer = item.AllowDivideGroupToMultiContainer; 
		obj.FloorLoading = item.FloorLoading; 
		obj.LimitSectionSize = item.LimitSectionSize; 
		obj.MaxSectionSize = item.MaxSectionSize; 
		obj.MaxSizeExtendBackward = item.MaxSizeExtendBackward; 
		obj.AllowPalletPileEachOther = item.AllowPalletPileEachOther;
		obj.PileSameTypePalletFirst = item.PileSameTypePalletFirst;
		obj.RequiredOverlapRateForPilingPallet = item.RequiredOverlapRateForPilingPallet;
		obj.RequiredMinMixPalletHeight = item.RequiredMinMixPalletHeight;
		obj.RequiredMinLayerAreaRate = item.RequiredMinLayerAreaRate;
		obj.MaxDiscrepancyCanIgnore = item.MaxDiscrepancyCanIgnore;
		obj.DefaultBearingLevelForMixPallet = item.DefaultBearingLevelForMixPallet;
		obj.AllowNakedGoodsDirectlyIntoContainer = item.AllowNakedGoodsDirectlyIntoContainer;
		obj.PutNakedGoodsOnTheTopOfPallet = item.PutNakedGoodsOnTheTopOfPallet;
		obj.PutNakedGoodsBetweenPallet = item.PutNakedGoodsBetweenPallet;
		obj.DividUnitPalletToFill = item.DividUnitPalletToFill;
		obj.LastChanged = item.LastChanged;
 
				// SaveChanges returns the number of entries written. Zero means the row was not
				// written, and this surfaces as UpdateFailureException rather than as a silent
				// success.
				if (ctx.ObjectContext.SaveChanges() == 0) { 
					throw new Dal.UpdateFailureException("LoadOptions"); 
				} 
				item.LastChanged = obj.LastChanged;
			}
		} 
		 
		/// <summary>
		/// An ID that is not found is ignored without error, so calling this twice with one ID does
		/// not throw.
		/// </summary>
		public void Delete(Guid id) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
			var obj = ctx.ObjectContext.LoadOptions.Where(r => r.ID == id).FirstOrDefault();
  
			if (obj != null) {  
				ctx.ObjectContext.LoadOptions.DeleteObject(obj);
				ctx.ObjectContext.SaveChanges();
			}
			}
		} 
	} 
} 
