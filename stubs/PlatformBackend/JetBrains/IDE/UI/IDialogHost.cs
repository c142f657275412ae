// Stand-in for the vendor platform's IDialogHost: shows a dialog of the IDE's UI model, and calls
// back when it closes.
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using System;

namespace JetBrains.IDE.UI
{
  public interface IDialogHost
  {
    void Show(Func<Lifetime, BeControl> createDialog, Lifetime lifetime, Action onClose);
  }
}
