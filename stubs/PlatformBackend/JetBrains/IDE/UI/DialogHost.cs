// Stand-in for the vendor platform's DialogHost: the dialogs that the backend shows in the IDE, each
// until it closes (its result is set, by a button, or the lifetime it is made in ends).
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI
{
  [ShellComponent]
  public class DialogHost : IDialogHost
  {
    private readonly Lifetime myLifetime;

    public DialogHost(Lifetime lifetime) { myLifetime = lifetime; }

    /// <summary>The dialogs shown and not closed yet.</summary>
    public IViewableSet<BeDialog> Dialogs { get; } = new ViewableSet<BeDialog>();

    public void Show(BeDialog dialog, Lifetime dialogParentLifetime = default, Action closeCallback = null)
    {
      var shown = (dialogParentLifetime == default ? myLifetime : dialogParentLifetime).CreateNested();
      Dialogs.Add(shown.Lifetime, dialog);
      dialog.Result.Change.Advise(shown.Lifetime, _ =>
      {
        shown.Terminate();
        closeCallback?.Invoke();
      });
    }

    public void Show(Func<Lifetime, BeControl> createDialog, Lifetime lifetime = default, Action onClose = null)
    {
      var shown = (lifetime == default ? myLifetime : lifetime).CreateNested();
      if (createDialog(shown.Lifetime) is BeDialog dialog)
      {
        Dialogs.Add(shown.Lifetime, dialog);
        dialog.Result.Change.Advise(shown.Lifetime, _ => shown.Terminate());
      }
      shown.Lifetime.OnTermination(onClose ?? (() => { }));
    }
  }
}
