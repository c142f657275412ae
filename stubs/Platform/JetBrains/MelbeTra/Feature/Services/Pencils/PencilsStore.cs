// Stand-in for the vendor platform's PencilsStore: the highlighting filters of the solution and
// their configuration, kept for the application or for the solution (and shared with the team).
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Pencils.Filters;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Pencils
{
  [SolutionComponent]
  public class PencilsStore
  {
    private readonly PencilsConfiguration mySolutionConfiguration = new PencilsConfiguration();
    private readonly PencilsConfiguration myApplicationConfiguration = new PencilsConfiguration();
    private PencilsConfiguration myTeamShared;

    public IViewableProperty<PencilsStorage> StorageType { get; } = new ViewableProperty<PencilsStorage>(PencilsStorage.Application);
    public IDictionary<string, IPencilsFilter> Filters { get; } = new Dictionary<string, IPencilsFilter>();

    /// <summary>The configuration of the storage in use.</summary>
    public PencilsConfiguration ActualConfiguration => StorageType.Value == PencilsStorage.Application ? myApplicationConfiguration : mySolutionConfiguration;

    public void AddFilter(IPencilsFilter filter)
    {
      Filters[filter.Id] = filter;
      foreach (var configuration in new[] { myApplicationConfiguration, mySolutionConfiguration })
        if (!configuration.FiltersEnabled.ContainsKey(filter.Id))
          configuration.FiltersEnabled[filter.Id] = filter.DefaultEnabled;
    }

    public void SetMinimalSeverityValue(Severity severity) => ActualConfiguration.SeverityValue.Value = severity;

    public void SetFilterValue(IPencilsFilter filter, bool value) => ActualConfiguration.FiltersEnabled[filter.Id] = value;

    /// <summary>Keeps the solution's configuration as the one the team shares.</summary>
    public void ShareWithTeam()
    {
      myTeamShared = new PencilsConfiguration();
      Copy(mySolutionConfiguration, myTeamShared);
    }

    /// <summary>Makes the configuration that the team shares the solution's.</summary>
    public void LoadTeamShared()
    {
      if (myTeamShared != null) Copy(myTeamShared, mySolutionConfiguration);
    }

    private static void Copy(PencilsConfiguration from, PencilsConfiguration to)
    {
      to.SeverityValue.Value = from.SeverityValue.Value;
      foreach (var pair in from.FiltersEnabled) to.FiltersEnabled[pair.Key] = pair.Value;
    }
  }
}
