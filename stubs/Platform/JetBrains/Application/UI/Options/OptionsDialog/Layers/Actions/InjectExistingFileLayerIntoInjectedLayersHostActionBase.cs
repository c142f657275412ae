// Stand-in for the vendor platform's InjectExistingFileLayerIntoInjectedLayersHostActionBase: the action
// of the settings layers dialog that mounts an existing settings file as a layer injected into a host
// layer; the derived action asks for the file. The stand-in store's one layer, the application-wide
// one, is the host (the dialog's choice of another is not here).
using System;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Util;

namespace JetBrains.Application.UI.Options.OptionsDialog.Layers.Actions
{
  public abstract class InjectExistingFileLayerIntoInjectedLayersHostActionBase : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) => context.TryGetComponent<ISettingsStore>() != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute) =>
      ProcessWithPath(context, path =>
      {
        if (!path.IsNullOrEmpty()) ((SettingsStore)context.GetComponent<ISettingsStore>()).InjectFileLayer(path);
      });

    /// <summary>Asks for the file's path and hands it to the callback (null when there is none).</summary>
    protected abstract void ProcessWithPath(IDataContext context, Action<FileSystemPath> callback);
  }
}
