/*
 * Lists Xamarin technology details for Xamarin projects that are not .NET Core. A generic
 * "Xamarin" entry comes first, followed by "Xamarin.Mac" and "Xamarin.Android" when those
 * independent checks pass, so one project can yield up to three entries. .NET Core projects and
 * non-Xamarin projects yield nothing.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.ChatContext
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class XamarinProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
  {
    public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
    {
      if (project.IsDotNetCoreProject())
        yield break;

      if (XamarinUtils.IsXamarinProject(project))
        yield return new TechnologyDetails("Xamarin", TechnologyDetails.TechnologyType.ProgramFramework);
      else
        yield break;

      if (XamarinUtils.IsXamarinMac(project))
        yield return new TechnologyDetails("Xamarin.Mac", TechnologyDetails.TechnologyType.ProgramFramework);
      if (XamarinUtils.IsXamarinAndroid(project))
        yield return new TechnologyDetails("Xamarin.Android", TechnologyDetails.TechnologyType.ProgramFramework);
    }
  }
}
