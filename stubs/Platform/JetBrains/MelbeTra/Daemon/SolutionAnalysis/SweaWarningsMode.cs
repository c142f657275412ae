// Stand-in for the vendor platform's SweaWarningsMode: which issues the solution-wide analysis shows.
namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public enum SweaWarningsMode
  {
    ShowAll,
    Errors,
    DoNotShow
  }
}
