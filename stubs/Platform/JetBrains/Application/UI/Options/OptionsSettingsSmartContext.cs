// Stand-in for the vendor platform's OptionsSettingsSmartContext: the settings that an options
// page edits. A plain host: it holds nothing of its own.
namespace JetBrains.Application.UI.Options
{
  public class OptionsSettingsSmartContext
  {
  }
}
