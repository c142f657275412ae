/*
 * Empty marker class: its solution-component attribute and its
 * IHideImplementation<RecentlyViewedMethods> interface are all it contributes.
 */
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Navigation.Core.RecentFiles;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  [SolutionComponent]
  public class RiderRecentlyViewedMethodsDisabler : IHideImplementation<RecentlyViewedMethods>
  {
  }
}
