/*
 * Keeps the active solution configuration and platform in step between the backend's configuration
 * manager and the protocol solution model, in both directions. Going out,
 * UpdateRemoteActiveConfiguration writes the active pair and then the full list of pairs from a
 * store into the current solution's properties. Coming in, the constructor subscribes to
 * ActiveConfigurationPlatform on each solution in the model and turns each received value into the
 * inherited ActiveConfigurationAndPlatform. A null on the wire stands for "no configuration": any
 * active value that is not a SolutionConfigurationAndPlatform is sent as null, and a received null
 * becomes MissingSolutionConfigurationAndPlatform.Instance.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.RiderFramework.BuildSystem;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [SolutionInstanceComponent]
  public class RiderActiveConfigurationManager : DefaultActiveConfigurationManager,
    IRemoteConfigurationManager
  {
    private readonly SolutionModel mySolutionModel;
    private readonly ILogger myLogger;

    /// <summary>
    /// View runs the handler for each solution entry in the model, present or added later, and
    /// passes a lifetime for that entry; the Advise below is bound to that lifetime rather than to
    /// the component's.
    /// </summary>
    public RiderActiveConfigurationManager(Lifetime lifetime, SolutionModel solutionModel, ILogger logger)
    {
      mySolutionModel = solutionModel;
      myLogger = logger;

// may be Solutions could be changed as a whole - this may cause subscription to not freed
      solutionModel.Solutions.View(lifetime, (lt, _, solution) =>
      {
        // Each value the frontend puts into this property is converted and pushed into the
        // backend's active configuration.
        solution.SolutionProperties.ActiveConfigurationPlatform.Advise(lt,
          ActiveConfigurationPlatformChanged);
      });
    }

    public void UpdateRemoteActiveConfiguration(ISolutionConfigurationAndPlatformStore store,
      ISolutionConfigurationAndPlatform activeConfigurationAndPlatform)
    {
      // Only real configuration/platform pairs are logged; a missing or other implementation goes
      // straight to the remote update.
      if (activeConfigurationAndPlatform is SolutionConfigurationAndPlatform)
        myLogger.Info(activeConfigurationAndPlatform.ToString());
      SetRemoteActiveConfigurationAndPlatform(activeConfigurationAndPlatform);
      SetRemoteConfigurationsAndPlatformsCollection(store);
    }

    private void SetRemoteActiveConfigurationAndPlatform(
      [NotNull] ISolutionConfigurationAndPlatform activeConfigurationAndPlatform)
    {
      // Writes into whichever solution the model reports as current at the time of the call.
      var configPlatformProperty = mySolutionModel.GetCurrentSolution().SolutionProperties.ActiveConfigurationPlatform;
      var solutionConfigurationAndPlatform =
        activeConfigurationAndPlatform as SolutionConfigurationAndPlatform; //could be MissingSolutionConfigurationAndPlatform

      // Any implementation other than SolutionConfigurationAndPlatform is sent as null, so the
      // frontend sees no active configuration.
      if (solutionConfigurationAndPlatform == null)
      {
        configPlatformProperty.SetValue(null);
        return;
      }

      var rdConfigurationAndPlatform =
        new RdConfigurationAndPlatform(solutionConfigurationAndPlatform.Configuration,
          solutionConfigurationAndPlatform.Platform);
      configPlatformProperty.SetValue(rdConfigurationAndPlatform);
    }

    private void SetRemoteConfigurationsAndPlatformsCollection(
      [NotNull] ISolutionConfigurationAndPlatformStore store)
    {
      // Each store entry is projected to an rd pair in store order and the whole list replaces the
      // previous one; an empty store sends an empty list.
      var list = store.ConfigurationsAndPlatforms.Select(x =>
        new RdConfigurationAndPlatform(x.Configuration, x.Platform)).ToList();
      
      mySolutionModel.GetCurrentSolution().SolutionProperties.ConfigurationsAndPlatformsCollection.SetValue(list);
    }


    private void
      ActiveConfigurationPlatformChanged([CanBeNull] RdConfigurationAndPlatform configurationAndPlatform)
    {
      var value = CreateSolutionConfigurationAndPlatform(configurationAndPlatform);
      ActiveConfigurationAndPlatform.SetValue(value);
    }

    /// <summary>
    /// For example, ("Debug", "Any CPU") from the frontend becomes a
    /// SolutionConfigurationAndPlatform with the same two strings, while null gives the shared
    /// Missing instance.
    /// </summary>
    private static ISolutionConfigurationAndPlatform CreateSolutionConfigurationAndPlatform(
      [CanBeNull] RdConfigurationAndPlatform configurationAndPlatform)
    {
      if (configurationAndPlatform != null)
      {
        ISolutionConfigurationAndPlatform result = new SolutionConfigurationAndPlatform(
          configurationAndPlatform.Configuration, configurationAndPlatform.Platform);
        return result;
      }

      return MissingSolutionConfigurationAndPlatform.Instance;
    }
  }
}
