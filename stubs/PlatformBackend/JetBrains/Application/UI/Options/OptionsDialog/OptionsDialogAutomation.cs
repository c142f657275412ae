// Stand-in for the vendor platform's OptionsDialogAutomation: an open options dialog: the page that
// a request selects is made (once) for the dialog's lifetime and shown in preview; saving keeps what
// its pages changed (the stand-in settings' pages write each change through), cancelling closes it.
// Its session keeps how the dialog's data context is made.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsDialogAutomation
  {
    private readonly Dictionary<string, OptionsPageInOptionsContextAutomation> myPages = new();

    public OptionsDialogAutomation(Lifetime lifetime, OptionsPagesHost pagesHost, Func<Lifetime, JetBrains.Application.DataContext.DataContexts, JetBrains.Application.DataContext.IDataContext> getContext = null)
    {
      SessionDefinition = new OptionsDialogSessionDefinition(new OptionsDialogSessionParameters(getContext));
      Model = new OptionsDialogViewModel(new OptionPagesTree(pagesHost));
      Model.Options.SelectPageRequested.Change.Advise(lifetime, args =>
      {
        if (!args.HasNew || args.New == null) return;
        if (!myPages.TryGetValue(args.New.Id, out var page))
          myPages[args.New.Id] = page = new OptionsPageInOptionsContextAutomation(lifetime, new OptionsPageModel(args.New.Id), pagesHost);
        OptionsAutomation.SelectedPageInContextForPreview.Value = page;
      });
      CommandSave = new Command(_ => Save());
      CommandSaveTo = new Command(_ => Save());
      CommandCancel = new Command(_ => CloseRequested.Fire());
    }

    public OptionsDialogViewModel Model { get; }
    public OptionsDialogSessionDefinition SessionDefinition { get; }
    public OptionsAutomation OptionsAutomation { get; } = new();
    public ISignal<JetBrains.Core.Unit> CloseRequested { get; } = new Signal<JetBrains.Core.Unit>();
    public ICommand CommandSave { get; }
    public ICommand CommandSaveTo { get; }
    public ICommand CommandCancel { get; }

    private void Save()
    {
      foreach (var page in myPages.Values) page.CreatedPage?.OnOk();
    }

    private sealed class Command : ICommand
    {
      private readonly Action<object> myExecute;
      public Command(Action<object> execute) => myExecute = execute;
      public event EventHandler CanExecuteChanged { add { } remove { } }
      public bool CanExecute(object parameter) => true;
      public void Execute(object parameter) => myExecute(parameter);
    }
  }
}
