/*
 * Picks which IOptEngineer to build from the optType code and passes each one only the arguments
 * it takes. Codes 1 and 7 share ContainerPlanner, 10 builds TwoIndependenceStageEngineer and 2
 * builds SimplePlanningEngine. Any other value falls back to GroupedPlanningEngine, which, like
 * SimplePlanningEngine, receives only packages, unitsForUse and loadingOption.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Compute.BaseType;
using LoadMaster.Planning;

namespace LoadMaster.Compute
{
    public class OptEngineFactory
    {
        public static IOptEngineer CreateOptEngine(PackageList packages,
             ContainerList unitsForUse,
             ContainerList interimContainers,
             LoadingOption loadingOption, LoadingOption interimOption, ContainerList pointedContainers,
            Dictionary<Guid, PackedContainer> predefineModels, int optType)
        {
            IOptEngineer engineer = null;
            switch (optType)
            {
                case 1:
                case 7:
                    // Apart from the engine type, this call and the one for code 10 differ only in
                    // the final flag: false here, true there.
                    engineer = new ContainerPlanner(packages, unitsForUse, interimContainers, loadingOption, interimOption, pointedContainers, predefineModels, false);
                    break;
                case 10:
                    engineer = new TwoIndependenceStageEngineer(packages, unitsForUse, interimContainers, loadingOption, interimOption, pointedContainers, predefineModels, true);
                    break;
                case 2:
                    engineer = new global::SimplePlanning.SimplePlanningEngine(packages, unitsForUse, loadingOption);
                    break;
                default://default partition
                    engineer = new global::GroupedPlanning.GroupedPlanningEngine(packages, unitsForUse, loadingOption);
                    break;
            }
            return engineer;

        }

    }
}
