/*
 * Report writer whose WriteReport leaves the given solver untouched.
 */
using LoadPlanning;
using Reporting;

namespace LoadPlanningStubs
{
    internal class EmptyLoadPlanner : IReportWriter
    {
        public void WriteReport(AbstractSolver solver)
        {
        }
    }
}
