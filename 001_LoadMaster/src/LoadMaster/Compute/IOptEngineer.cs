/*
 * Contract for an engine that runs planning and returns a PlanningResult.
 */
using LoadMaster.BusinessObject;
using LoadMaster.Compute.BaseType;

namespace LoadMaster.Compute
{
   public interface IOptEngineer
   {
       PlanningResult ExecutePlanning();
   }
}
