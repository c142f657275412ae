/*
 * Mirrors the structural navigation manager's live IsSelectedByTabNavigation flag into the current
 * solution's Rider model. It subscribes once at construction and keeps the model in step for the
 * given lifetime.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.StructuralNavigation;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.StructuralNavigation
{
  [SolutionComponent(InstantiationEx.PrimaryComponent)]
  public class RiderStructuralNavigationHost
  {
    public RiderStructuralNavigationHost(Lifetime lifetime,
      [NotNull] StructuralNavigationManager structuralNavigationManager,
      [NotNull] SolutionModel solutionModel)
    {
      structuralNavigationManager.IsSelectedByTabNavigationLive.Change.Advise(lifetime, value =>
      {
        // Only change events that carry a new value are copied; the rest leave the model
        // untouched.
        if (value.HasNew)
        {
          solutionModel.GetCurrentSolution().GetRiderStructuralNavigationModel().IsSelectedByTabNavigation
            .Value = value.New;
        }
      });
    }
  }
}
