/*
 * Custom property evaluator for Xamarin Android target frameworks. It first runs one MSBuild
 * target synchronously in the given build session. Only if that target succeeds does it ask the
 * same session to evaluate the requested properties, naming a second target in that call. A failed
 * first target is logged and yields null instead of a result.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Platform.MsBuildHost.Build;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesCustomEvaluators
{
  [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
  internal sealed class AndroidPropertiesCustomEvaluator : IPropertiesCustomEvaluator
  {
    private ILogger myLogger;
    private const string ResolveMonoAndroidSdksTarget = "_ResolveMonoAndroidSdks";
    private const string ValidateAndroidPackagePropertiesTarget = "_ValidateAndroidPackageProperties";

    public AndroidPropertiesCustomEvaluator(ILogger logger)
    {
      myLogger = logger;
    }

    public bool IsApplicable(TargetFrameworkId targetFrameworkId) =>
      targetFrameworkId.IsXamarinAndroid;

    public RdEvaluatePropertiesResult Evaluate(IProject project, RdProjectId projectId, IMsBuildSession buildSession,
      IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate, MsBuildProperties inputProperties)
    {
      // The target run and the later evaluation receive the same input properties and the same
      // requested property sets.
      var targetResult = buildSession.ExecuteCustomTargetSync(ResolveMonoAndroidSdksTarget, projectId, project.ProjectFileLocation, inputProperties, propertiesToEvaluate);
      if (!targetResult.Succeeded)
      {
        myLogger.Error($"Build target {ResolveMonoAndroidSdksTarget} failed. Error message: {targetResult.ErrorMessage}. Properties evaluation skipped.");
        // Null means that no evaluation took place, so the caller gets no partial property values.
        return null;
      }
      return buildSession.EvaluatePropertiesSync(projectId, project.ProjectFileLocation, propertiesToEvaluate, inputProperties, ValidateAndroidPackagePropertiesTarget);
    }
  }
}
