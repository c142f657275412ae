/*
 * Adds a "MAUI BlazorHybrid" client-framework technology detail for .NET Core MAUI projects that
 * also pass the Razor SDK check. Any other project, including a MAUI project without the Razor
 * SDK, yields nothing.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.ChatContext;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class MauiProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
{
  public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
  {
    if (!project.IsDotNetCoreProject() || !project.IsMauiProject())
      yield break;

    if (XamarinUtils.IsRazorSdkProject(project))
      yield return new TechnologyDetails("MAUI BlazorHybrid",
        TechnologyDetails.TechnologyType.ClientFramework);
  }
}
