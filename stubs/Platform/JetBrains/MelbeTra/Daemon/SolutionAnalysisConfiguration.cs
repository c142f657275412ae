// Stand-in for the vendor platform's SolutionAnalysisConfiguration: the state of the solution-wide
// analysis (a host: it analyses nothing of its own here): whether the settings turn it on and which
// warnings they show, its pauses (by the user and those taken for a while), how much of the
// machine it uses, and whether its caches are ready (there are none to build) and its results
// complete (it never runs, so they are not).
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon
{
  [SolutionComponent]
  public class SolutionAnalysisConfiguration
  {
    private readonly IContextBoundSettingsStore mySettings;
    private readonly List<string> myPauses = new List<string>();

    public SolutionAnalysisConfiguration(Lifetime lifetime, ISettingsStore settingsStore)
    {
      mySettings = settingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      var scope = GetEnabledPropertyFromSettings(lifetime);
      scope.Change.Advise(lifetime, args => { if (args.HasNew) Enabled.Value = args.New != AnalysisScope.None; });
      WarningsMode = mySettings.GetValueProperty(lifetime, HighlightingSettingsAccessor.SweaWarningsMode);
      PausedByUser.Change.Advise(lifetime, UpdatePaused);
      Enabled.Change.Advise(lifetime, () => EnabledAndReady.Value = Enabled.Value && Completed.Value);
      Completed.Change.Advise(lifetime, () => EnabledAndReady.Value = Enabled.Value && Completed.Value);
    }

    /// <summary>Whether the settings of the analysis are loaded (this host reads them as the solution opens).</summary>
    public IProperty<bool> Loaded { get; } = new Property<bool>("SolutionAnalysisConfiguration.Loaded") { Value = true };

    public IProperty<bool> Enabled { get; } = new Property<bool>("SolutionAnalysisConfiguration.Enabled");
    public IProperty<SweaWarningsMode> WarningsMode { get; }
    public IProperty<bool> Paused { get; } = new Property<bool>("SolutionAnalysisConfiguration.Paused");
    public IProperty<bool> PausedByUser { get; } = new Property<bool>("SolutionAnalysisConfiguration.PausedByUser");

    /// <summary>Why the analysis is paused, where something paused it for a while.</summary>
    public string PauseReason { get { lock (myPauses) return myPauses.Count > 0 ? myPauses[^1] : PausedByUser.Value ? "Paused by user" : null; } }

    public IProperty<SolutionAnalysisResourcesUtilization> ResourcesUtilization { get; } =
      new Property<SolutionAnalysisResourcesUtilization>("SolutionAnalysisConfiguration.ResourcesUtilization", SolutionAnalysisResourcesUtilization.Medium);
    public IProperty<bool> ResourcesUtilizationHighEnabledUntilFinished { get; } = new Property<bool>("SolutionAnalysisConfiguration.ResourcesUtilizationHighEnabledUntilFinished");

    /// <summary>Whether the analysis has completed once since the solution opened, and whether it has completed now (it never runs here).</summary>
    public IProperty<bool> CompletedOnceAfterStart { get; } = new Property<bool>("SolutionAnalysisConfiguration.CompletedOnceAfterStart", false);
    public IProperty<bool> Completed { get; } = new Property<bool>("SolutionAnalysisConfiguration.Completed", false);
    public IProperty<bool> EnabledAndReady { get; } = new Property<bool>("SolutionAnalysisConfiguration.EnabledAndReady");
    public IProperty<bool> SweaCachesReady { get; } = new Property<bool>("SolutionAnalysisConfiguration.SweaCachesReady", true);

    /// <summary>Pauses the analysis while the lifetime lasts.</summary>
    public void Pause(Lifetime lifetime, string reason)
    {
      lifetime.Bracket(() => { lock (myPauses) myPauses.Add(reason); UpdatePaused(); },
        () => { lock (myPauses) myPauses.Remove(reason); UpdatePaused(); });
    }

    private void UpdatePaused()
    {
      lock (myPauses) Paused.Value = PausedByUser.Value || myPauses.Count > 0;
    }

    /// <summary>What the settings say the analysis covers.</summary>
    public IProperty<AnalysisScope> GetEnabledPropertyFromSettings(Lifetime lifetime) =>
      mySettings.GetValueProperty(lifetime, HighlightingSettingsAccessor.AnalysisEnabled);
  }
}
