namespace Reporting
{
    /// <summary>
    /// Writes out one finished report.
    /// </summary>
    internal interface IReportWriter
    {
        void WriteReport(B6uySWkAXCCSqxiW5Tg.l1W9VokyDlaQy5LxTrs report);
    }
}
