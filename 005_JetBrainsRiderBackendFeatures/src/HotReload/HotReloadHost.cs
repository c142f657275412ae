/*
 * Keeps four hot-reload settings in step, in both directions, between the settings provider and
 * the solution's protocol model, and answers the model's request to check whether a project's
 * configuration allows runtime hot reload. Each setting uses the same pair of calls: FlowInto
 * pushes the provider's value into the model, and Advise writes any change made on the model side
 * back into the provider. All of these subscriptions end with the component lifetime. The check
 * returns true only when the target framework version is at least 6.0 and the active configuration
 * for that framework is a managed configuration with optimization turned off.
 */
using System;
using JetBrains.Application.DataContext;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.HotReload.Settings;
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.HotReload
{
  [SolutionComponent]
  public class HotReloadHost
  {
    private readonly ISolution mySolution;
    /// <summary>
    /// Threshold for the framework check. For example, a framework whose version is 5.0 is rejected
    /// before any project lookup.
    /// </summary>
    private readonly Version myNet60Version = new Version(6, 0, 0, 0);

    public HotReloadHost(Lifetime lifetime, SolutionModel solutionModel, ISolution solution, HotReloadSettingsProvider settingsProvider)
    {
      mySolution = solution;
      
      var hotReloadModel = solutionModel.GetCurrentSolution().GetHotReloadModel();

      settingsProvider.DebugHotReloadEnabled.FlowInto(lifetime, hotReloadModel.DebugHotReloadEnabled);
      hotReloadModel.DebugHotReloadEnabled.Advise(lifetime, value => settingsProvider.DebugHotReloadEnabled.SetValue(value));
      
      settingsProvider.RuntimeHotReloadEnabled.FlowInto(lifetime, hotReloadModel.RuntimeHotReloadEnabled);
      hotReloadModel.RuntimeHotReloadEnabled.Advise(lifetime, value => settingsProvider.RuntimeHotReloadEnabled.SetValue(value));
      
      settingsProvider.ApplyChangesOnDebugAction.FlowInto(lifetime, hotReloadModel.ApplyChangesOnDebugAction);
      hotReloadModel.ApplyChangesOnDebugAction.Advise(lifetime, value => settingsProvider.ApplyChangesOnDebugAction.SetValue(value));
      
      settingsProvider.XamarinFormsHotReloadEnabled.FlowInto(lifetime, hotReloadModel.XamarinFormsHotReloadEnabled);
      hotReloadModel.XamarinFormsHotReloadEnabled.Advise(lifetime, value => settingsProvider.XamarinFormsHotReloadEnabled.SetValue(value));
      
      // The handler ignores the request lifetime. It computes the answer synchronously and wraps
      // it in an already completed task.
      hotReloadModel.CheckProjectConfigRuntimeHotReload.Set((_, hotReloadInfo) => OnCheckProjectConfig(hotReloadInfo));

    }

    private RdTask<bool> OnCheckProjectConfig(HotReloadSupportedInfo hotReloadInfo)
    {
      // Looks up the project by name under a read lock. An unknown name throws ArgumentException
      // rather than returning false.
      bool CheckConfig(TargetFrameworkId tfmId)
      {
        using (ReadLockCookie.Create())
        {
          var project = mySolution.GetProjectByName(hotReloadInfo.ProjectName);
          if (project == null)
            throw new ArgumentException("Can't find a project with $" + hotReloadInfo.ProjectName + " name");
          
          // The `as` cast turns a missing or non-managed configuration into null, which the next
          // line treats as unsupported.
          var projectConfiguration = project.ProjectProperties.ActiveConfigurations.TryGetConfiguration(tfmId) as IManagedProjectConfiguration;
          
          return projectConfiguration != null && projectConfiguration.Optimize == false;
        }
      }
      var targetFrameworkId = TargetFrameworkId.Create(hotReloadInfo.TargetFrameworkId);
      // `&&` short-circuits, so CheckConfig runs only for frameworks of version 6.0 or newer. This
      // means the read lock, the project lookup and its possible exception are skipped for older
      // frameworks.
      return RdTask<bool>.Successful(targetFrameworkId.Version >= myNet60Version && CheckConfig(targetFrameworkId));
    }
  }
}
