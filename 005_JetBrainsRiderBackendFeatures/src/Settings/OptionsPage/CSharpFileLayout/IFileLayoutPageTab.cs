/*
 * A titled tab on the file layout options page that builds its control for a lifetime, a page
 * context and a settings context.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CSharpFileLayout;

public interface IFileLayoutPageTab {
  string Title { get; }
  BeControl Create(Lifetime lifetime, OptionsPageContext optionsPageContext,
    OptionsSettingsSmartContext optionsSettingsSmartContext);
}
