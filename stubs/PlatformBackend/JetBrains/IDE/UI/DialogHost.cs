// Stand-in for the vendor platform's dialog host: the dialogs are the IDE's, which is not here; the
// dialog is made and counts as closed when its lifetime ends (or, for a dialog of the model, its result is set).
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using System;

namespace JetBrains.IDE.UI
{
  [JetBrains.Application.ShellComponent]
  public class DialogHost : IDialogHost
  {
    public void Show(Func<Lifetime, BeControl> createDialog, Lifetime lifetime, Action onClose)
    {
      createDialog(lifetime);
      lifetime.OnTermination(onClose);
    }

    /// <summary>The dialog counts as closed when the IDE sets its result or the parent lifetime ends.</summary>
    public void Show(BeDialog dialog, Lifetime dialogParentLifetime, Action closeCallback)
    {
      var shown = dialogParentLifetime.CreateNested();
      shown.Lifetime.OnTermination(closeCallback);
      dialog.Result.Change.Advise(shown.Lifetime, result =>
      {
        if (result != BeDialogResult.None) shown.Terminate();
      });
    }
  }
}
