/*
 * Declares a dotTrace options page that adds nothing beyond its BeSimpleOptionsPage base.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;

#nullable enable

namespace JetBrains.DotTrace.Ide.Core.Common.Options
{
  /// <summary>
  /// Sequence 5.4 sets this page's position among its sibling options pages.
  /// </summary>
  [OptionsPage(PageId, "dotTrace", null, Sequence = 5.4, HelpKeyword = "Reference__Dialog_Boxes__Options")]
  public class DotTraceOptionsPage : BeSimpleOptionsPage
  {
    /// <summary>
    /// The attribute reads this constant as the page id.
    /// </summary>
    public const string PageId = "dotTrace";

    /// <summary>
    /// Passes every argument unchanged to the base and adds no controls of its own.
    /// </summary>
    public DotTraceOptionsPage(Lifetime lifetime, OptionsDialog.OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext,
      bool wrapInScrollablePanel = false) : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
    {
    }
  }
}
