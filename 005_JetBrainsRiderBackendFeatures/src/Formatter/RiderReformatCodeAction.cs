/*
 * A code cleanup action that runs the built-in default reformat profile from the solution's
 * cleanup settings component, without recording it as the recently used profile.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action(typeof(Strings), "ReformatCodeActionText")]
  public class RiderReformatCodeAction : CodeCleanupActionBase
  {
    protected override bool SaveProfileAsRecentlyUsed => false;

    protected override CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector)
    {
      var codeCleanupService = collector.Solution.GetComponent<CodeCleanupSettingsComponent>();
      // The profile is taken ready made rather than assembled setting by setting, so what it does
      // is decided by the settings component.
      return codeCleanupService.GetDefaultProfile(CodeCleanupService.DefaultProfileType.REFORMAT);
    }
  }
}
