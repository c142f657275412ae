// Stand-in for the vendor platform's SweaWarningsMode: which issues the solution-wide analysis shows.
namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public enum SweaWarningsMode
  {
    Full,
    CompilerErrorsOnly,
    Disabled,
    /// <summary>Errors only, as an inspection run outside the editor asks for.</summary>
    Errors = CompilerErrorsOnly
  }
}
