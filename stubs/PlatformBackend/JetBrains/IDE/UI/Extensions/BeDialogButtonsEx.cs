// Stand-in for the vendor platform's helpers that put a control of the IDE's UI in a dialog with
// the buttons that close it.
using JetBrains.IDE.UI.Extensions.BeUtilEx;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeDialogButtonsEx
  {
    public static BeDialog GetDialog(this BeControl content, string caption, string id) => BeDialogEx.InDialog(content, caption, id);

    public static BeDialog WithOkButton(this BeDialog dialog, Lifetime lifetime) => WithButton(dialog, "OK", lifetime, JetBrains.Util.DialogResult.OK);

    /// <summary>
    /// The dialog with an OK button of the text that runs the action and closes the dialog (the IDE
    /// keeps it disabled while the property given is false, or while a control is invalid).
    /// </summary>
    public static BeDialog WithOkButton(this BeDialog dialog, Lifetime lifetime, System.Action action,
      JetBrains.Collections.Viewable.IViewableProperty<bool> enabled = null, bool disableWhenInvalid = false, string text = "OK")
    {
      dialog.Buttons.Add(BeControls.GetLinkButton(text, lifetime, () =>
      {
        action();
        dialog.Result.Value = JetBrains.Util.DialogResult.OK;
      }));
      return dialog;
    }

    /// <summary>A dialog of the caption (its id names it for the IDE), its modality, size and what of its layout the IDE keeps.</summary>
    public static BeDialog InDialog(this BeControl content, string caption, string id, DialogModality modality = DialogModality.Modal,
      BeControlSizeFixed size = null, DialogLayoutPersistenceMode persistenceMode = DialogLayoutPersistenceMode.RespectUserSize) =>
      BeDialogEx.InDialog(content, caption, id);

    /// <summary>The dialog with a button of the text that, clicked while the lifetime lasts, runs the action and closes the dialog.</summary>
    public static BeDialog WithCustomButton(this BeDialog dialog, string text, Lifetime lifetime, System.Action action)
    {
      dialog.Buttons.Add(BeControls.GetLinkButton(text, lifetime, () =>
      {
        action();
        dialog.Result.Value = JetBrains.Util.DialogResult.OK;
      }));
      return dialog;
    }

    public static BeDialog WithCancelButton(this BeDialog dialog, Lifetime lifetime) => WithButton(dialog, "Cancel", lifetime, JetBrains.Util.DialogResult.Cancel);

    private static BeDialog WithButton(BeDialog dialog, string text, Lifetime lifetime, JetBrains.Util.DialogResult result)
    {
      dialog.Buttons.Add(BeControls.GetLinkButton(text, lifetime, () => dialog.Result.Value = result));
      return dialog;
    }

    /// <summary>A dialog of the caption (which names it for the IDE), its modality and size.</summary>
    public static BeDialog InDialog(this BeControl content, string caption, DialogModality modality = DialogModality.Modal, BeControlSizeFixed size = null) =>
      BeDialogEx.InDialog(content, caption, caption);
  }
}
