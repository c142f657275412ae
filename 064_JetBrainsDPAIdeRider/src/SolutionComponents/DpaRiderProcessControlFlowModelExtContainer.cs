using System.Linq;
using DPA.Core.Util;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents
{
  /// <summary>
  /// The IDE's flow of the processes it starts under the analysis (their start, attach and what
  /// becomes of them, and whether the analysis and the monitoring are ready), as an extension of the
  /// open solution's model: the IDE side hands it on to the analysis' backend process.
  /// </summary>
  public class DpaRiderProcessControlFlowModelExtContainer
  {
    public DpaRiderProcessControlFlowModelExtContainer(SolutionModel solutionModel, MainThreadLifetime lifetime)
    {
      ProcessControlFlow = solutionModel.Solutions.Values.Last().GetDpaRiderProcessControlFlow();
    }

    public DpaRiderModel ProcessControlFlow { get; }
  }
}
