// Stand-in for the vendor platform's IDialogHost: shows the backend's dialogs (of the IDE's UI
// model) in the IDE, and calls back when they close.
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI
{
  public interface IDialogHost
  {
    /// <summary>Shows the dialog; the callback runs when the dialog closes.</summary>
    void Show(BeDialog dialog, Lifetime dialogParentLifetime = default, Action closeCallback = null);

    /// <summary>Shows the dialog that the function makes in the lifetime (the shell's by default).</summary>
    void Show(Func<Lifetime, BeControl> createDialog, Lifetime lifetime = default, Action onClose = null);
  }
}
