// Stand-in for the vendor platform's NuGetOperator, which runs the solution's package operations
// one at a time and tells when each has finished. Custom operations run for real; installing,
// updating and removing packages needs NuGet's package-management engine, which no registry serves,
// so those refuse.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetOperator
  {
    private readonly Lifetime myLifetime;
    private readonly Signal<NuGetOperationAggregatedResult> myFinished = new Signal<NuGetOperationAggregatedResult>();

    public NuGetOperator(Lifetime lifetime)
    {
      myLifetime = lifetime;
    }

    public ISource<NuGetOperationAggregatedResult> Finished => myFinished;

    public async Task<NuGetOperationAggregatedResult> RunCustomOperation(NuGetOperationLevel level, string name,
      NuGetNotificationContext context, Func<NuGetOperationReporter, Task<NuGetOperationAggregatedResult>> operation)
    {
      var definition = myLifetime.CreateNested();
      try
      {
        var result = await operation(new NuGetOperationReporter(definition.Lifetime));
        myFinished.Fire(result);
        return result;
      }
      finally
      {
        definition.Terminate();
      }
    }

    public Task<NuGetOperationAggregatedResult> InstallLatestAsync(IProject project, string packageId, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      throw NoEngine($"install {packageId}");

    public Task<NuGetOperationAggregatedResult> InstallAsync(IProject project, PackageIdentity package, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      throw NoEngine($"install {package}");

    public Task<NuGetOperationAggregatedResult> UpdateAllInProjectAsync(IProject project, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      throw NoEngine("update the packages");

    public Task<NuGetOperationAggregatedResult> UninstallAsync(IProject project, string packageId, UninstallationContext uninstallationContext) =>
      throw NoEngine($"uninstall {packageId}");

    internal static NotSupportedException NoEngine(string what) =>
      new NotSupportedException($"Cannot {what}: NuGet's package-management engine is not part of this build.");
  }
}
