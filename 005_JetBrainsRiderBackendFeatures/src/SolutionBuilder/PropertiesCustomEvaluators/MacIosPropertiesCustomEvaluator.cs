/*
 * Custom property evaluator for Xamarin Mac and iOS target frameworks. Unlike the Android
 * evaluator, it runs no separate target first. It makes one synchronous evaluation call on the
 * build session, passing the requested properties, the input properties and one target name.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Platform.MsBuildHost.Build;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesCustomEvaluators
{
  [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
  internal sealed class MacIosPropertiesCustomEvaluator : IPropertiesCustomEvaluator
  {
    private const string GenerateBundleNameTarget = "_GenerateBundleName";

    /// <summary>
    /// The Xamarin Mac/iOS flag on the framework is the whole applicability rule for this
    /// evaluator.
    /// </summary>
    public bool IsApplicable(TargetFrameworkId targetFrameworkId) =>
      targetFrameworkId.IsXamarinMacios;

    public RdEvaluatePropertiesResult Evaluate(IProject project, RdProjectId projectId, IMsBuildSession buildSession,
      IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate, MsBuildProperties inputProperties) =>
      buildSession.EvaluatePropertiesSync(projectId, project.ProjectFileLocation, propertiesToEvaluate, inputProperties, GenerateBundleNameTarget);
  }
}
