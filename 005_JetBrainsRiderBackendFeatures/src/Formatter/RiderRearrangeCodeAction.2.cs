/*
 * Runs code cleanup with an ad-hoc profile whose only enabled step reorders type members, and does
 * not mark that profile as recently used.
 */
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon.CSharp.Errors;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action("RearrangeCode", typeof(Strings), "RearrangeCodeActionText")]
  public class RiderRearrangeCodeAction : CodeCleanupActionBase
  {
    protected override bool SaveProfileAsRecentlyUsed { get { return false; } }

    protected override CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector)
    {
      var solution = collector.Solution;
      // A null solution fails this assertion before any component lookup.
      Assertion.Assert(solution != null, "solution != null");
      var codeCleanupProfile = solution.GetComponent<CodeCleanupSettingsComponent>().CreateEmptyProfile("customCodeCleanup");
      // Every other cleanup step stays off, because the profile starts empty.
      codeCleanupProfile.SetSetting(ReorderTypeMembers.REORDER_TYPE_MEMBERS_DESCRIPTOR, true);
      return codeCleanupProfile;
    }
  }
}
