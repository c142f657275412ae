/*
 * Reads the run configuration currently selected on the solution's Xamarin features protocol model
 * and exposes its project path, target framework and runtime identifier. Every getter reads the
 * property again on each call, so the values follow the latest selection. Target framework and
 * runtime identifier are null while nothing is selected.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.RunConfiguration;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public sealed class MauiCurrentRunConfigurationProvider : CurrentRunConfigurationProvider
{
  private readonly XamarinFeaturesModel myXamarinFeaturesModel;

  public MauiCurrentRunConfigurationProvider(ISolution solution)
  {
    myXamarinFeaturesModel = solution.GetProtocolSolution().GetXamarinFeaturesModel();
  }

  [CanBeNull]
  private RdRunConfiguration CurrentRunConfiguration => myXamarinFeaturesModel.CurrentRunConfiguration.Maybe.ValueOrDefault;

  public override VirtualFileSystemPath? GetProjectPath()
    => VirtualFileSystemPath.TryParse(CurrentRunConfiguration?.ProjectFilePath, InteractionContext.SolutionContext);

  public override string GetTargetFramework()
    => CurrentRunConfiguration?.TargetFramework;

  public override string GetRuntimeIdentifier()
    => CurrentRunConfiguration?.RuntimeIdentifier;
}
