/*
 * Builds the DPA "General" settings page with one checkbox, bound to DpaSettings.IsEnabledInDebug.
 * Beneath the checkbox, indented, are a note on false positives during debugging and a link to the
 * matching help section. All of these controls are added in the constructor.
 */
using DPA.Core.Settings;
using JetBrains.Application.UI.Help;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.DPA.Ide.Core.Options
{
  [OptionsPage(PageId, "General", typeof(global::DPA.Core.resources.DpaCore.ThemedIcons.DpaCoreThemedIcons.DpaLogo), ParentId = "DpaOptionsPageId", Sequence = 0, HelpKeyword = "Settings_Dpa")]
  public class IdeDpaOptionsPage : BeSimpleOptionsPage
  {
    /// <summary>
    /// The OptionsPage attribute above uses this value as the page's id, so changing it changes how
    /// the page is registered.
    /// </summary>
    public const string PageId = "RiderDpaPageId";

    public IdeDpaOptionsPage(Lifetime lifetime, 
      OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext,
      HelpSystem helpSystem,
      bool wrapInScrollablePanel = false)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
    {
      
      AddBoolOption((DpaSettings s)=>s.IsEnabledInDebug, "Enable Dynamic Program Analysis during debugging");
      // Everything added inside this using block is indented under the checkbox, and disposing the
      // scope ends the indentation.
      using (Indent())
      {
        AddCommentText("During debugging, system assemblies used by your application allocate more memory than during regular run. This may lead to false-positive results.");
        // Clicking the link opens the debugging section of the Dynamic Program Analysis help topic
        // with the default help kind.
        AddLinkButton("", "Learn more",
          ()=> helpSystem.ShowHelp("Dynamic_Program_Analysis#debugging", default(HelpSystem.HelpKind), ""));
      }
    }
  }
}
