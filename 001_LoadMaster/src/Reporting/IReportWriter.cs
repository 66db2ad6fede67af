namespace Reporting
{
    /// <summary>
    /// Writes out one finished report.
    /// </summary>
    internal interface IReportWriter
    {
        void WriteReport(B6uySWkAXCCSqxiW5Tg.AbstractSolver report);
    }
}
