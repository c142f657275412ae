using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>The IDE's model of the analysis of the open solution, as the host of the IDE side gives it.</summary>
  public abstract class DpaModelContainer
  {
    public DpaModel Model { get; protected set; }
  }
}
