/*
 * Adds the detected Xamarin SDKs to the solution's activity log, but only when the solution has at
 * least one Xamarin project and a build tool is available.
 */
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Backend.Features.Xamarin.Detect;
using JetBrains.UsageStatistics;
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
            // The read lock is held only while the project list is scanned, and it is released
            // before SDK detection runs.
            using (mySolution.Locks.UsingReadLock())
            {
                // If the solution has no Xamarin projects, the method returns early and leaves the
                // log unchanged.
                if (!mySolution.GetAllProjects().Any(x => XamarinUtils.IsXamarinProject(x)))
                    return;
            }

            var buildTool = mySolutionToolset.GetBuildTool();
            // Without a build tool there is nothing to detect SDKs from, so no "xamarinSdks" key
            // is written.
            if (buildTool == null)
                return;

            var sdkArray = new JArray();
            foreach (var sdk in XamarinSdkDetector.DetectBuildToolSdks(buildTool))
            {
                // Each SDK is recorded with its name and version text, plus a "jb" flag that is 1
                // for the JetBrains SDK type and 0 for any other type.
                var sdkJson = new JObject
                    {
                        { "name", sdk.Name },
                        { "version", sdk.Version.ToString() },
                        { "jb", sdk.Type == XamarinSdkType.JetBrains ? 1 : 0 }
                    };
                sdkArray.Add(sdkJson);
            }

            // Replaces any existing "xamarinSdks" value. If no SDKs are detected, the value is an
            // empty array.
            log["xamarinSdks"] = sdkArray;
        }
    }
}
