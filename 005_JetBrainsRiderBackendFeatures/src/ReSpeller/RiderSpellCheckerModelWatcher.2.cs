/*
 * Hands the solution's protocol spell checker model to the shell-wide RiderSpellServiceBackend
 * when this solution component is created, and sets it back to null when the component's lifetime
 * ends, so the backend's queries reach a model only in between.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [SolutionComponent]
  public class RiderSpellCheckerModelWatcher
  {
    /// <summary>
    /// attach model only for Rider
    /// </summary>
    public RiderSpellCheckerModelWatcher(Lifetime lifetime, ISolution solution, RiderSpellServiceBackend riderSpellServiceBackend)
    {
      riderSpellServiceBackend.SpellCheckerModel.Value = solution.GetProtocolSolution().GetSpellCheckerModel();
      lifetime.OnTermination(() => riderSpellServiceBackend.SpellCheckerModel.Value = null);
    }
  }
}
