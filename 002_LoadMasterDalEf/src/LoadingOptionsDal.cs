/*
 * Reads and writes the per-stage loading settings rows of a task through Entity Framework 6,
 * copying each LoadOption entity to or from a LoadingOptionsDto field by field. Every method gets
 * its own context from CSLA's DbContextManager under the DalFactory.BusinessEntityStr name and
 * finishes its query or save before the using block releases it. Insert and Update copy the
 * entity's LastChanged back into the caller's DTO after saving. Update compares that value before
 * writing, so a DTO should come from FetchList or an earlier save before it is updated.
 */
using LoadMaster.DataAccess;
using Csla.Data.EF6;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Holds no fields, so it keeps no state between calls; each call asks the manager for its
    /// context again.
    /// </summary>
    public class LoadingOptionsDal : ILoadingOptionsDal
    {
        /// <summary>
        /// Returns every settings row whose TaskRef equals taskRef, ordered by LoadStage so the
        /// stages come back in stage order; a task with no rows gives an empty list, not null. The
        /// projection is translated to SQL, and ToList must run it before the using block releases
        /// the context. The entity members AllowMixGroupInOneContainer and ModelGenerate feed DTO
        /// members that are spelled differently.
        /// </summary>
        public IEnumerable<LoadingOptionsDto> FetchList(Guid taskRef)
        {

            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return ctx.DbContext.LoadOptions.Where(r => r.TaskRef == taskRef).OrderBy(r => r.LoadStage).Select(r => new LoadingOptionsDto
                {     
                    TaskRef = r.TaskRef,
                    ID = r.ID,
                    LoadStage = r.LoadStage,
                    ContainerSelectMode = r.ContainerSelectMode,
                    PileMode = r.PileMode,
                    RestLayerMode = r.RestLayerMode,
                    PreferStand = r.PreferStand,
                    PreferUnitLoad = r.PreferUnitLoad,
                    RequiredMinVolRateForMakeUnitLoad = r.RequiredMinVolRateForMakeUnitLoad,
                    XInterlace = r.XInterlace,
                    ZInterlace = r.ZInterlace,
                    YInterlace = r.YInterlace,
                    LadderPackMode = r.LadderPackMode,
                    LadderHeight = r.LadderHeight,
                    LadderLength = r.LadderLength,
                    AllowMixGroupsInOneContainer = r.AllowMixGroupInOneContainer,
                    AllowDivideGroupToMultiContainer = r.AllowDivideGroupToMultiContainer,       
                    CombineDepth = r.CombineDepth,                    
                    LimitSectionSize = r.LimitSectionSize,                   
                    MaxSectionSize = r.MaxSectionSize,                 
                    FloorLoading = r.FloorLoading,                   
                    MaxSizeExtendBackward = r.MaxSizeExtendBackward,
                    RequiredMinLayerAreaRate = r.RequiredMinLayerAreaRate,
                    MaxDiscrepancyCanIgnore = r.MaxDiscrepancyCanIgnore,         
                    AllowPalletPileEachOther = r.AllowPalletPileEachOther,         
                    PileSameTypePalletFirst = r.PileSameTypePalletFirst,           
                    RequiredOverlapRateForPilingPallet = r.RequiredOverlapRateForPilingPallet,                  
                    RequiredMinMixPalletHeight = r.RequiredMinMixPalletHeight,                    
                    DefaultBearingLevelForMixPallet = r.DefaultBearingLevelForMixPallet,
                    AllowNakedGoodsDirectlyIntoContainer = r.AllowNakedGoodsDirectlyIntoContainer,
                    PutNakedGoodsOnTheTopOfPallet = r.PutNakedGoodsOnTheTopOfPallet,
                    PutNakedGoodsBetweenPallet = r.PutNakedGoodsBetweenPallet,
                    DividUnitPalletToFill = r.DividUnitPalletToFill,
                    BaseRanking = r.BaseRanking,
                    ModelGenerat = r.ModelGenerate,    
                    LastChanged = r.LastChanged
                }).ToList();
            }
        }
        /// <summary>
        /// True when a row with this ID exists; only the key is selected and the count is done by
        /// the database, so no entity is loaded.
        /// </summary>
        public bool Exists(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return ctx.DbContext.LoadOptions.Where(r => r.ID == id).Select(r => r.ID).Count() > 0;
            }
        }

        /// <summary>
        /// Adds one settings row, for the stage that the DTO names.
        /// </summary>
        public void Insert(LoadingOptionsDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // Every DTO field is copied, including the caller-chosen ID and LastChanged.
                // Nothing here checks for an existing row with the same ID; callers can use Exists
                // for that.
                var po = new LoadOption()
                {
                    TaskRef = item.TaskRef,
                    ID = item.ID,                  
                    LoadStage = item.LoadStage,
                    ContainerSelectMode = item.ContainerSelectMode,
                    PileMode = item.PileMode,
                    CombineDepth = item.CombineDepth,                    
                    RestLayerMode = item.RestLayerMode,
                    PreferStand = item.PreferStand,
                    XInterlace = item.XInterlace,
                    ZInterlace = item.ZInterlace,
                    YInterlace = item.YInterlace,
                    LadderPackMode = item.LadderPackMode,
                    LadderLength = item.LadderLength,
                    LadderHeight = item.LadderHeight,
                    PreferUnitLoad = item.PreferUnitLoad,
                    RequiredMinVolRateForMakeUnitLoad = item.RequiredMinVolRateForMakeUnitLoad,                   
                    AllowMixGroupInOneContainer = item.AllowMixGroupsInOneContainer,
                    AllowDivideGroupToMultiContainer = item.AllowDivideGroupToMultiContainer,                    
                    LimitSectionSize = item.LimitSectionSize,
                    MaxSectionSize = item.MaxSectionSize,
                    FloorLoading = item.FloorLoading,
                    MaxSizeExtendBackward = item.MaxSizeExtendBackward,
                    RequiredMinLayerAreaRate = item.RequiredMinLayerAreaRate,
                    MaxDiscrepancyCanIgnore = item.MaxDiscrepancyCanIgnore,
                    RequiredMinMixPalletHeight = item.RequiredMinMixPalletHeight,
                    AllowPalletPileEachOther = item.AllowPalletPileEachOther,
                    PileSameTypePalletFirst = item.PileSameTypePalletFirst,
                    RequiredOverlapRateForPilingPallet = item.RequiredOverlapRateForPilingPallet,
                    DefaultBearingLevelForMixPallet = item.DefaultBearingLevelForMixPallet,   
                    AllowNakedGoodsDirectlyIntoContainer = item.AllowNakedGoodsDirectlyIntoContainer,                   
                    PutNakedGoodsOnTheTopOfPallet = item.PutNakedGoodsOnTheTopOfPallet,                   
                    PutNakedGoodsBetweenPallet = item.PutNakedGoodsBetweenPallet,                   
                    DividUnitPalletToFill = item.DividUnitPalletToFill,                   
                    BaseRanking = item.BaseRanking,
                    ModelGenerate = item.ModelGenerat,
                    LastChanged = item.LastChanged
                };

                ctx.DbContext.LoadOptions.Add(po);
                ctx.DbContext.SaveChanges();
                // Hands back the LastChanged the entity holds after SaveChanges, so the caller's
                // DTO carries the value that a later Update compares against.
                item.LastChanged = po.LastChanged;
               
            }
        }

        /// <summary>
        /// Overwrites the settings of the row with item.ID. TaskRef, ID and LoadStage are never
        /// assigned here, so a row keeps its task and stage through any update.
        /// </summary>
        public void Update(LoadingOptionsDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // A missing row raises DataNotFoundException rather than being inserted.
                var po = ctx.DbContext.LoadOptions.Where(r => r.ID == item.ID).FirstOrDefault();
                if (po == null)
                    throw new DataNotFoundException("LoadOptions");

                // Optimistic concurrency check: if the stored LastChanged does not match the value
                // the caller holds, ConcurrencyException is raised before any field is changed or
                // saved.
                if (!po.LastChanged.Matches(item.LastChanged))
                    throw new ConcurrencyException("LoadOptions");

                po.ContainerSelectMode = item.ContainerSelectMode;
                po.PileMode = item.PileMode;
                po.CombineDepth = item.CombineDepth;             
                po.RestLayerMode = item.RestLayerMode;
                po.PreferStand = item.PreferStand;
                po.PreferUnitLoad = item.PreferUnitLoad;
                po.RequiredMinVolRateForMakeUnitLoad = item.RequiredMinVolRateForMakeUnitLoad;             
                po.XInterlace = item.XInterlace;
                po.ZInterlace = item.ZInterlace;
                po.YInterlace = item.YInterlace;
                po.LadderPackMode = item.LadderPackMode;
                po.LadderLength   = item.LadderLength  ;          
                po.LadderHeight   = item.LadderHeight ;           
                po.AllowMixGroupInOneContainer = item.AllowMixGroupsInOneContainer;
                po.AllowDivideGroupToMultiContainer = item.AllowDivideGroupToMultiContainer;             
                po.FloorLoading = item.FloorLoading;               
                po.LimitSectionSize = item.LimitSectionSize;                   
                po.MaxSectionSize = item.MaxSectionSize;
                po.MaxSizeExtendBackward = item.MaxSizeExtendBackward;        
                po.AllowPalletPileEachOther = item.AllowPalletPileEachOther;
                po.PileSameTypePalletFirst = item.PileSameTypePalletFirst;  
                po.RequiredOverlapRateForPilingPallet = item.RequiredOverlapRateForPilingPallet;       
                po.RequiredMinMixPalletHeight = item.RequiredMinMixPalletHeight;     
                po.RequiredMinLayerAreaRate =   item.RequiredMinLayerAreaRate;         
                po.MaxDiscrepancyCanIgnore = item.MaxDiscrepancyCanIgnore;
                po.DefaultBearingLevelForMixPallet =   item.DefaultBearingLevelForMixPallet;
                po.AllowNakedGoodsDirectlyIntoContainer =  item.AllowNakedGoodsDirectlyIntoContainer;                  
                po.PutNakedGoodsOnTheTopOfPallet =   item.PutNakedGoodsOnTheTopOfPallet;                   
                po.PutNakedGoodsBetweenPallet =     item.PutNakedGoodsBetweenPallet;              
                po.DividUnitPalletToFill =    item.DividUnitPalletToFill;                               
                po.BaseRanking =    item.BaseRanking;                                                
                po.ModelGenerate =      item.ModelGenerat;
                // The DTO's LastChanged goes onto the entity before saving; the read-back after
                // SaveChanges returns to the caller whatever value the entity then holds.
                po.LastChanged = item.LastChanged;
                ctx.DbContext.SaveChanges();
                item.LastChanged = po.LastChanged;

               
            }
        }

        public void Delete(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // Deleting an ID that has no row is a silent no-op; SaveChanges runs only when a
                // row was found and removed.
                var po = ctx.DbContext.LoadOptions.Where(r => r.ID == id).FirstOrDefault();
                if (po != null)
                {
                    ctx.DbContext.LoadOptions.Remove(po);
                    ctx.DbContext.SaveChanges();
                }
            }
        }
    }
}
