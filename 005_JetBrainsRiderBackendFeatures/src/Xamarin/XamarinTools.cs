/*
 * Runs one named MSBuild target on one project through the solution builder and reports whether it
 * succeeded. The caller's global properties are merged with properties from the project's custom
 * properties provider. The callback form is the core. The async form wraps it in a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.Xamarin
{
  public static class XamarinTools
  {
    public static void ExecuteHotMsBuild([NotNull] IProject project, [NotNull] string target, [NotNull] IEnumerable<GlobalProperty> properties, [NotNull] Action<bool> onDone)
    {
      var msBuild = project.GetComponent<ISolutionBuilder>();

      var customProps = new Dictionary<string, string>();
      // The provider fills this dictionary, and each entry becomes a GlobalProperty unioned with
      // the caller's properties.
      project.GetComponent<JetBrains.ProjectModel.MSBuild.Extensibility.MsBuildCustomPropertiesProvider>().AddCustomProperties(customProps);

      var settings = new SolutionBuilderRequestAdvancedSettings(
        null,
        false,
        false,
        properties.Union(customProps.Select(x => new GlobalProperty(x.Key, x.Value))),
        false,
        LoggerVerbosityLevel.Normal,
        false,
        false,
        true,
        false
      );

      var request = msBuild.CreateBuildRequest(new CustomTarget(target), new[] { project }, SolutionBuilderRequestSilentMode.LogOnly, settings);

      var lifetime = project.GetSolution().GetSolutionLifetimes().UntilSolutionCloseLifetime;
      // The continuation runs under a nested lifetime inside the solution-close lifetime. It ends
      // that nested lifetime before reporting the result.
      var lifetimeDef = lifetime.CreateNested();
      request.ContinueWith(lifetimeDef.Lifetime, x =>
      {
        lifetimeDef.Terminate();
        // Success means the build result reports no errors.
        onDone(!x.HasErrors.Value);
      });

      msBuild.ExecuteBuildRequest(request);
    }

    public static Task<bool> TryExecuteHotMsBuildAsync([NotNull] IProject project, [NotNull] string target, params GlobalProperty[] properties)
    {
      // The task completes only when the callback runs.
      var tcs = new TaskCompletionSource<bool>();
      ExecuteHotMsBuild(project, target, properties, result =>
      {
        tcs.SetResult(result);
      });

      return tcs.Task;
    }
  }
}
