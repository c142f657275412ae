/*
 * Settings schema for the C# interactive tool, stored as a key under the hierarchy settings with
 * descriptions from the Strings resources. Each field is one entry, and its attribute gives the
 * default value.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Interactive.Csi.Options
{
  [SettingsKey(typeof(HierarchySettings), typeof(Strings), nameof(Strings.CSharpInteractiveSettingDescription))]
  public class CSharpInteractiveOptions
  {
    /// <summary>
    /// Defaults to null. When it is unset or not an existing file, the options page shows the first
    /// detected tool instead.
    /// </summary>
    [SettingsEntry((string)null, typeof(Strings), nameof(Strings.PathToCInteractiveToolSettingDescription))]
    public string ToolPath;

    [SettingsEntry((string)null, typeof(Strings), nameof(Strings.ToolArgumentsSettingDescription))]
    public string ToolArguments;

    /// <summary>
    /// Defaults: focus on open and move caret on send line are on; focus on send line and build
    /// referenced project are off.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), nameof(Strings.FocusToolWindowOnOpenSettingDescription))]
    public bool FocusOnOpenToolWindow;

    [SettingsEntry(false, typeof(Strings), nameof(Strings.FocusToolWindowOnSendLineSettingDescription))]
    public bool FocusOnSendLineText;

    [SettingsEntry(true, typeof(Strings), nameof(Strings.MoveCaretDownOnSendLineSettingDescription))]
    public bool MoveCaretOnSendLineText;

    [SettingsEntry(false, typeof(Strings), nameof(Strings.BuildOnReferenceProjectDescription))]
    public bool BuildOnReferenceProject;
  }
}
