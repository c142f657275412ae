/*
 * Registers two options pages that share a title, icon and title resource but have different page
 * IDs, "RiderLiveTemplatesSettings" and "RiderFileTemplatesSettings". Each constructor passes its
 * lifetime and contexts to the base simple page and adds one label built from the same text
 * resource, so both pages show the same content.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.LiveTemplates.Resources;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.LiveTemplates;

[OptionsPage(PID, "All Templates", typeof(LiveTemplatesThemedIcons.ScopeVB), NameResourceType = typeof(Strings),
    NameResourceName = nameof(Strings.AllTemplatesOptionPageTitle))]
#pragma warning disable CS0612
public class RiderTemplatesOptionPage : BeSimpleOptionsPage
{
  /// <summary>
  /// Page ID passed to the attribute above; the file-templates page uses a different ID.
  /// </summary>
  private const string PID = "RiderLiveTemplatesSettings";

  public RiderTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
  {
    // The page's whole content is this one label.
    AddControl(Strings.AllTemplates_Text.GetBeLabel());
  }
}

[OptionsPage(PID, "All Templates", typeof(LiveTemplatesThemedIcons.ScopeVB), NameResourceType = typeof(Strings),
    NameResourceName = nameof(Strings.AllTemplatesOptionPageTitle))]
#pragma warning disable CS0612
public class RiderFileTemplatesOptionPage : BeSimpleOptionsPage
{
  /// <summary>
  /// Differs from the live-templates page ID so the two pages register separately.
  /// </summary>
  private const string PID = "RiderFileTemplatesSettings";

  public RiderFileTemplatesOptionPage(Lifetime lifetime, OptionsPageContext optionsPageContext, OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
  {
    AddControl(Strings.AllTemplates_Text.GetBeLabel());
  }
}
