/*
 * Contract for writing a report from a LoadPlanning AbstractSolver instance.
 */
namespace Reporting
{
    internal interface IReportWriter
    {
        void WriteReport(LoadPlanning.AbstractSolver solver);
    }
}
