/*
 * Turns iOS deployment args into a run configuration override, or into null when no target
 * framework is set, and reports whether the deployment goes to a remote address.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.IDE;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class XamarinIOSDeploymentArgsExtensions
  {
    [CanBeNull]
    public static RunConfigurationOverride ToRunConfigurationOverride([NotNull] this XamarinIOSDeploymentArgs args)
    {
      if (args.TargetFramework != null)
      {
        return new RunConfigurationOverride(args.ProjectFilePath.FromRd(),
          args.TargetFramework, args.RuntimeIdentifier);
      }

      return null;
    }
    
    public static bool IsRemoteDeployment([NotNull] this XamarinIOSDeploymentArgs args)
    {
      // A deployment counts as remote whenever an address is given; an empty address means it is
      // not remote.
      return args.Address.IsNotEmpty();
    }
  }
}
