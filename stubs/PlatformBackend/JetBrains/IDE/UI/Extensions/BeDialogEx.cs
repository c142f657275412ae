// Stand-in for the vendor platform's helpers that make dialogs of the IDE's UI model: a grid's
// description, the dialog around a control and its custom buttons (a click runs the action and
// closes the dialog).
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeDialogEx
  {
    public static BeGrid WithDescription(this BeGrid grid, string description, Lifetime lifetime)
    {
      grid.Items.Add(new BeLabel(description, false));
      return grid;
    }

    public static BeDialog InDialog(this BeControl content, string title, string id) => new BeDialog(content, title, id);

    public static BeDialog WithCustomButton(this BeDialog dialog, string text, Lifetime lifetime, Action onClick)
    {
      var button = new BeButton(text);
      button.Click.Advise(lifetime, _ =>
      {
        onClick();
        dialog.Result.Value = BeDialogResult.OK;
      });
      dialog.Buttons.Add(button);
      return dialog;
    }
  }
}
