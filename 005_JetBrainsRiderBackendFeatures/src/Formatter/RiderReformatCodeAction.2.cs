/*
 * Declares the formatting menu actions. Reformat runs code cleanup with the default reformat
 * profile. The auto-indent, strict and spacious actions reuse their base classes unchanged and add
 * only their menu text.
 */
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action(typeof(Strings), "ReformatCodeActionText")]
  public class RiderReformatCodeAction : CodeCleanupActionBase
  {
      /// <summary>
      /// Reformat is not recorded as the recently used profile.
      /// </summary>
      protected override bool SaveProfileAsRecentlyUsed { get { return false; } }

      protected override CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector)
      {
          var solution = collector.Solution;
          Assertion.Assert(solution != null, "solution != null");
          // Returns the stored default profile rather than a new empty one, so reformat applies
          // whatever steps that profile holds.
          return solution.GetComponent<CodeCleanupSettingsComponent>().GetDefaultProfile(CodeCleanupService.DefaultProfileType.REFORMAT);
      }
  }

  [Action(typeof(Strings), "AutoIndentLinesActionText")]
    public class RiderAutoIndentLinesAction : ReindentFormatCodeAction
    {
    }

    [Action(typeof(Strings), "StrictFormatActionText")]
    public class RiderStrictFormatCodeAction : StrictFormatCodeAction
    {
    }

    [Action(typeof(Strings), "SpaciousFormatActionText")]
    public class RiderSpaciousFormatCodeAction : SpaciousFormatCodeAction
    {
    }
}
