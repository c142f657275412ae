/*
 * Builds a run configuration override from Android deployment args. The protocol project path is
 * converted with FromRd, and the target framework and runtime identifier pass through unchanged.
 */
using JetBrains.Annotations;
using JetBrains.IDE;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class XamarinAndroidDeploymentArgsExtensions
  {
    [NotNull]
    public static RunConfigurationOverride ToRunConfigurationOverride([NotNull] this XamarinAndroidDeploymentArgs deploymentArgs)
    {
      return new RunConfigurationOverride(deploymentArgs.ProjectFilePath.FromRd(),
        deploymentArgs.TargetFramework, deploymentArgs.RuntimeIdentifier);
    }
  }
}
