// Stand-in for the vendor platform's SeverityElementViewModelBase: an element of the inspections'
// severity page: its title, description, the elements below it and the reset of its severity.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity
{
  /// <summary>
  /// Base of the severity page's elements: keeps the title, the description and a copied list of
  /// children; its reset command runs the given action and can execute only when an action was
  /// given.
  /// </summary>
  public abstract class SeverityElementViewModelBase
  {
    protected SeverityElementViewModelBase(Lifetime lifetime, string title, string description, IEnumerable<SeverityElementViewModelBase> innerElements, Action reset)
    {
      Title = title;
      Description = description;
      InnerElements = new List<SeverityElementViewModelBase>(innerElements);
      CanResetSeverity = new Property<bool>(lifetime, "CanResetSeverity", false);
      ResetSeverity = new ResetCommand(reset);
    }

    public string Title { get; }
    public string Description { get; }
    public IReadOnlyList<SeverityElementViewModelBase> InnerElements { get; }
    public IProperty<bool> CanResetSeverity { get; }
    public ICommand ResetSeverity { get; }

    private sealed class ResetCommand : ICommand
    {
      private readonly Action myAction;
      public ResetCommand(Action action) => myAction = action;
      public event EventHandler CanExecuteChanged { add { } remove { } }
      public bool CanExecute(object parameter) => myAction != null;
      public void Execute(object parameter) => myAction?.Invoke();
    }
  }
}
