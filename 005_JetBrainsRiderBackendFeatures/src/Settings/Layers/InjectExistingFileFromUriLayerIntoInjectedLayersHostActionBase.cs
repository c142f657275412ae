/*
 * Adds a settings-layer toolbar action that asks for a URI string and hands the resulting path to
 * the base action's callback. If no common-dialogs component is available, or the entered text is
 * empty, the callback receives null. Otherwise the text goes through FileSystemPath.TryParse, and
 * UriValidator checks the input inside the dialog.
 */
using System;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Controls;
using JetBrains.Application.UI.Options.OptionsDialog.Layers;
using JetBrains.Application.UI.Options.OptionsDialog.Layers.Actions;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.Layers
{
  [Action(typeof(Strings), "AddFromURIActionText")]
  public class InjectExistingFileFromUriLayerIntoInjectedLayersHostActionBase : InjectExistingFileLayerIntoInjectedLayersHostActionBase,
    IInsertLast<SettingsLayersDialogToolbar_AddLayerAction>
  {
    protected override void ProcessWithPath(IDataContext context, Action<FileSystemPath> callback)
    {
      var commonDialogs = context.TryGetComponent<ICommonDialogs>();
      if (commonDialogs == null)
      {
        callback(null);
      }
      else
      {
        // The lifetime given to the dialog is created by Lifetime.Using and terminated once the
        // lambda returns.
        Lifetime.Using(lt => commonDialogs.EnterStringAsync(lt, context, Strings.EnterURIPath_Caption, Strings.URI_Text, string.Empty, value =>
        {
          if (value.IsEmpty())
            callback(null);
          else{
            var filePath = FileSystemPath.TryParse(value);
            callback(filePath);
          }
          
        }, new UriValidator().Check));
      }
    }
  }

}
