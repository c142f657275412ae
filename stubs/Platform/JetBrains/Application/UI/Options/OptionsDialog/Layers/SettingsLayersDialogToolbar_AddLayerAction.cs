// Stand-in for the vendor platform's SettingsLayersDialogToolbar_AddLayerAction: the place of the
// actions that add a layer, in the toolbar of the settings layers dialog.
namespace JetBrains.Application.UI.Options.OptionsDialog.Layers
{
  public sealed class SettingsLayersDialogToolbar_AddLayerAction
  {
  }
}
