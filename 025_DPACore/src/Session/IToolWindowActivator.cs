using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace DPA.Core.Session
{
  /// <summary>Brings the analysis' tool window up on one of its tabs.</summary>
  public interface IToolWindowActivator
  {
    void Activate(ToolWindowTab issueToolWindow, ISolution solution);
  }
}
