// Stand-in for the vendor platform's XamlPreviewSettings: the settings of the XAML markup preview.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Options
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "XAML preview")]
  public class XamlPreviewSettings
  {
    [SettingsEntry(true, "Show the preview of WPF markup")] public bool WpfPreviewEnabled { get; set; }
    [SettingsEntry(true, "Open the preview editor with a markup file")] public bool OpenPreviewEditor { get; set; }
    [SettingsEntry("Right", "Where the preview editor stands beside the markup's editor")] public string DefaultPreviewEditorPosition { get; set; }
  }
}
