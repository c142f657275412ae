/*
 * Shell component that overrides one inspection settings page text, returning a localized string
 * for the option that reads settings from file-level configuration.
 */
using JetBrains.Application;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  [ShellComponent]
  public class RiderCodeInspectionSettingsPageTexts : CodeInspectionSettingsPageTexts
  {
    public override string ReadSettingsFromFileLevelText()
    {
      return Strings.ReadSettingsFromEditorconfigProject_Text;
    }
  }
}
