// Stand-in for the vendor platform's IDialogHost: shows the backend's dialogs in the IDE.
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI
{
  public interface IDialogHost
  {
    /// <summary>Shows the dialog; the callback runs when the dialog closes.</summary>
    void Show(BeDialog dialog, Lifetime dialogParentLifetime = default, Action closeCallback = null);
  }
}
