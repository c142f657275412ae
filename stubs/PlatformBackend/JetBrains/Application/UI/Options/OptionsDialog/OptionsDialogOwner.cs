// Stand-in for the vendor platform's OptionsDialogOwner: opens the automation of an options dialog
// (its pages, save targets and commands) for as long as the dialog lasts.
using System;
using JetBrains.Application.DataContext;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  [ShellComponent]
  public class OptionsDialogOwner
  {
    private readonly OptionsPagesHost myPagesHost;

    public OptionsDialogOwner(OptionsPagesHost pagesHost) => myPagesHost = pagesHost;

    /// <summary>The automation of a dialog that edits the layer of the name (the stand-in store has one layer, whatever the name).</summary>
    public OptionsDialogAutomation Create(Lifetime lifetime, string layerDisplayName, Func<Lifetime, DataContexts, IDataContext> getDataContext) =>
      new OptionsDialogAutomation(lifetime, myPagesHost, getDataContext);
  }
}
