/*
 * A code cleanup action that runs an empty profile with only C# type member reordering turned on,
 * without recording it as the recently used profile.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action("RearrangeCode", typeof(Strings), "RearrangeCodeActionText")]
  public class RiderRearrangeCodeAction : CodeCleanupActionBase
  {
    protected override bool SaveProfileAsRecentlyUsed => false;

    protected override CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector)
    {
      var codeCleanupService = collector.Solution.GetComponent<CodeCleanupSettingsComponent>();
      // This profile is named customCodeCleanup, and only the reorder setting below is set on it.
      var profile = codeCleanupService.CreateEmptyProfile("customCodeCleanup");

      // C#
      profile.SetSetting(ReorderTypeMembers.REORDER_TYPE_MEMBERS_DESCRIPTOR, true);

      return profile;
    }
  }
}
