/*
 * Adds the Xamarin SDKs found for the solution's build tool to the activity log under
 * "xamarinSdks". Projects are scanned under a read lock, which is released before SDK detection
 * runs. Each SDK becomes an object holding its name, its version text and a jb flag that is 1 for
 * JetBrains-type SDKs and 0 otherwise.
 */
using System.Linq;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Backend.Features.Xamarin.Detect;
using JetBrains.UsageStatistics;
using JetBrains.Util;
using Newtonsoft.Json.Linq;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [SolutionComponent]
  public class XamarinSdkStatistic : IActivityLogContributorSolutionComponent
  {
    private readonly ISolution mySolution;
    private readonly RiderSolutionToolset mySolutionToolset;

    public XamarinSdkStatistic(ISolution solution, RiderSolutionToolset solutionToolset)
    {
      mySolution = solution;
      mySolutionToolset = solutionToolset;
    }

    public void ProcessSolutionStatistics(JObject log)
    {
      using (mySolution.Locks.UsingReadLock())
      {
        // Solutions without any Xamarin project leave the log untouched.
        if (!mySolution.GetAllProjects().Any(x => x.IsXamarinProject()))
          return;
      }

      var buildTool = mySolutionToolset.GetBuildTool();
      // Without a build tool, no key is written.
      if (buildTool == null)
        return;

      var jSdks = new JArray();
      foreach (var sdk in XamarinSdkDetector.DetectBuildToolSdks(buildTool))
      {
        var jSdk = new JObject
        {
          ["name"] = sdk.Name,
          ["version"] = sdk.Version.ToString(),
          ["jb"] = sdk.Type == XamarinSdkType.JetBrains ? 1 : 0
        };
        jSdks.Add(jSdk);
      }

      // The key is written even when detection finds nothing, as an empty array.
      log["xamarinSdks"] = jSdks;
    }
  }
}
