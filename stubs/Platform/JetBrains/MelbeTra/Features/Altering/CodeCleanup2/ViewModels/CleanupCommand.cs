// Stand-in for the vendor platform's commands of the code cleanup's view models: a command that runs its action.
using System;
using System.Windows.Input;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  internal sealed class CleanupCommand : ICommand
  {
    private readonly Action myAction;

    public CleanupCommand(Action action) { myAction = action; }

    public event EventHandler CanExecuteChanged { add { } remove { } }
    public bool CanExecute(object parameter) => true;
    public void Execute(object parameter) => myAction();
  }
}
