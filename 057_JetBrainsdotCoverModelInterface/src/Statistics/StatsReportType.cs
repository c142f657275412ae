/*
 * Report formats passed to ReportExported; Other covers any format not listed.
 */
namespace JetBrains.dotCover.Model.Interface.Statistics
{
    public enum StatsReportType
    {
        Html,
        Json,
        Xml,
        DetailedXml,
        NDepend,
        Other,
    }
}
