/*
 * Converts the C# naming options page into CSharpNamingPageContent for the frontend. The rule list
 * comes from the shared base conversion, and page-level flags are bound: auto-detection status one
 * way, the apply-auto-detected and inspection-enabled switches both ways. An editor config
 * notification is derived from the page's notification model and shown only when that model asks
 * for a warning.
 */
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Options;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.CSharp.Naming;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Naming
{
  [ShellComponent]
  internal class CSharpNamingPageConverter : NamingPageConverterBase
  {
    /// <summary>
    /// Set apart from the generic naming converter's priority of 50, since both can apply to the
    /// same page.
    /// </summary>
    public override int Priority => 40;

    public override bool IsApplicable(IOptionsPage page)
    {
      return page is CSharpNamingOptionsPage;
    }

    public override OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      // Fails the assertion if a page accepted by IsApplicable is not a CSharpNamingOptionsPage.
      var cSharpNamingPage = Assertion.NotNull(page as CSharpNamingOptionsPage, "page as CSharpNamingOptionsPage");
      var result = new CSharpNamingPageContent(ConvertNamingRuleItems(lifetime, page));

      cSharpNamingPage.IsAnyRuleWasAutoDetected.BindOneWay(lifetime, result.IsAnyRuleWasDetected);
      cSharpNamingPage.ApplyAutoDetectedRules.BindTwoWay(lifetime, result.IsAutoDetectionValuesEnabled);
      cSharpNamingPage.IsNamingInspectionEnabled.BindTwoWay(lifetime, result.IsNamingInspectionsEnabled);

      cSharpNamingPage.EditorConfigNotification.BindOneWay(lifetime, result.EditorConfigNotification, it =>
        {
          // A null notification model or a false warning flag yields null, so no notification is
          // shown.
          if (it != null && it.ShouldShowEditorConfigWarning.Value)
          {
            // The message embeds the config file name and then the current file name, in that
            // order.
            return new CodeStyleEditorConfigNotification(Resources.Strings.ConfigFileOverridesNamingSettingsMessage.Format(it.ConfigFileName.Value, it.CurrentFileName.Value), false);
          }
          return null;
        });

      return result;
    }
  }
}
