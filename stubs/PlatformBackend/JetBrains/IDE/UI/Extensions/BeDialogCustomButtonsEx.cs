// Stand-in for the vendor platform's helpers that make a dialog of the IDE's UI with its title bar's
// buttons and add buttons of its own to it: each runs its action when clicked and closes the dialog
// with its result, unless that is none.
using System;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeDialogCustomButtonsEx
  {
    /// <summary>A dialog of the caption (its id names it for the IDE), its modality, size, what of its layout the IDE keeps and its title bar's buttons.</summary>
    public static BeDialog InDialog(this BeControl content, string caption, string id, DialogModality modality,
      BeControlSizeFixed size, DialogLayoutPersistenceMode persistenceMode, BeDialogControlBox controlBox) =>
      BeUtilEx.BeDialogEx.InDialog(content, caption, id);

    public static BeDialog WithCustomButton(this BeDialog dialog, BeButton button, Lifetime lifetime, Action action,
      BeCommonBehavior behavior, DialogResult result)
    {
      button.Click.Advise(lifetime, _ =>
      {
        action?.Invoke();
        if (result != DialogResult.None) dialog.Result.Value = result;
      });
      dialog.Buttons.Add(button);
      return dialog;
    }

    /// <summary>A button whose text follows the property, enabled while the other one is true.</summary>
    public static BeDialog WithCustomButton(this BeDialog dialog, IProperty<string> text, Lifetime lifetime, Action action,
      BeCommonBehavior behavior, IProperty<bool> enabled, DialogResult result, bool isDefault)
    {
      var button = BeControls.GetButton(text.GetBeLabel(lifetime), lifetime);
      enabled.Bind(lifetime, button.Enabled);
      return dialog.WithCustomButton(button, lifetime, action, behavior, result);
    }
  }
}
