// Stand-in for the vendor platform's helpers that put a control of the IDE's UI in a dialog with
// the buttons that close it.
using JetBrains.IDE.UI.Extensions.BeUtilEx;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeDialogButtonsEx
  {
    public static BeDialog GetDialog(this BeControl content, string caption, string id) => content.InDialog(caption, id);

    public static BeDialog WithOkButton(this BeDialog dialog, Lifetime lifetime) => WithButton(dialog, "OK", lifetime, BeDialogResult.Ok);

    public static BeDialog WithCancelButton(this BeDialog dialog, Lifetime lifetime) => WithButton(dialog, "Cancel", lifetime, BeDialogResult.Cancel);

    private static BeDialog WithButton(BeDialog dialog, string text, Lifetime lifetime, BeDialogResult result)
    {
      dialog.Buttons.Add(BeControls.GetLinkButton(text, lifetime, () => dialog.Result.Value = result));
      return dialog;
    }
  }
}
