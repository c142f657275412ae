// Stand-in for the vendor platform's dialog host: the dialogs are the IDE's, which is not here; the
// dialog is made and counts as closed when its lifetime ends.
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
  }
}
