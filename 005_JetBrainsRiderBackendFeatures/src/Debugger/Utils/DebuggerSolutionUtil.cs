/*
 * Tells whether a solution was opened as a temporary solution tagged "Debugger", judged from its
 * protocol open strategy.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Debugger.Utils
{
  public static class DebuggerSolutionUtil
  {
    private const string DebuggerSolutionTag = "Debugger";

    public static bool IsDebuggerSolution(this ISolution solution)
    {
      var protocolSolution = solution.GetProtocolSolution();
      var temporarySolution = protocolSolution.SolutionOpenStrategy.Description as RdTemporarySolution;
      // Any other open strategy, or a null or different tag, gives false.
      return temporarySolution != null && DebuggerSolutionTag.Equals(temporarySolution.Tag);
    }
  }
}
