/*
 * Writes a fixed set of default values into the context-bound store that `SetExtraValues`
 * receives. The defaults are: symbol files used for PDB navigation, VB end constructs inserted on
 * Enter, unit-test shadow copy disabled, sessions activated on run, and the MSBuild exe solution
 * builder. The solution builder also gets NuGet restore off and logging to file on. The values are
 * constants, so each call writes the same seven values.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb;
using JetBrains.MelbeTra.Feature.Services.VB.TypingAssist;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Model;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop;

namespace JetBrains.Rider.Backend.Features.Settings.IdeaSettingsInterop
{
  [ShellComponent]
  public class RiderExtraOverriddenDefaultSettings : IExtraOverridenDefaultSetting
  {
    public void SetExtraValues(IContextBoundSettingsStore contextBoundSettingsStore)
    {
      contextBoundSettingsStore.SetValue((PdbNavigationSettings s) => s.UseSymbolFiles, true);
      contextBoundSettingsStore.SetValue((VBTypingAssistSettings s) => s.InsertEndConstructsOnEnter, true);
      contextBoundSettingsStore.SetValue((UnitTestingSettings s) => s.ShadowCopy2, ShadowCopyOption.Disabled);
      contextBoundSettingsStore.SetValue((UnitTestSessionDefaultSettings uts) => uts.ActivateOnRun, true);
      // Selects the `UseMsbuildExe` flag for the solution builder.
      contextBoundSettingsStore.SetValue((SolBuilderDuoSettings s) => s.UseMsbuildSolutionBuilder, UseMsbuildSolutionBuilderFlag.UseMsbuildExe);
      contextBoundSettingsStore.SetValue((SolutionBuilderNextSettings s) => s.ShouldRestoreNugetPackages, false);
      contextBoundSettingsStore.SetValue((SolutionBuilderNextSettings s) => s.LogToFile, true);
    }
  }
}
