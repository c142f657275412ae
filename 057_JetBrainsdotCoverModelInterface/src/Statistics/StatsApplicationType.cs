/*
 * Kinds of application whose analysis start is reported through ApplicationAnalysisStarted.
 */
namespace JetBrains.dotCover.Model.Interface.Statistics
{
    public enum StatsApplicationType
    {
        Standalone,
        Dotnet,
        IIS,
        IISExpress,
        WindowsService,
        WCFService,
        WinRT,
        ExternalProcess,
        Mono,
        Unity,
        MAUI
    }
}
