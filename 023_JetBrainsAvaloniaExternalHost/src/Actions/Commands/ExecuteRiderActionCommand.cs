/*
 * Command that sends one named action to the host. On execute it requires the control's visual
 * root to be a RiderControlRoot, focuses the control, then builds the action and passes it to that
 * root's InvokeRemoteAction.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.VisualTree;
using JetBrains.AvaloniaExternal.Host.RemoteSurface;
using JetBrains.Rider.Model;

namespace JetBrains.AvaloniaExternal.Host.Actions.Commands;

public class ExecuteRiderActionCommand : System.Windows.Input.ICommand
{
  private readonly string myAction;
  public Control? Control { get; }

  public ExecuteRiderActionCommand(AvaloniaObject? control, string action)
  {
    myAction = action;
    Control = control as Control;
  }

  #region ICommand

  public bool CanExecute(object? parameter)
  {
    return true;
  }

  public void Execute(object? parameter)
  {
    // Does nothing when there is no control, or when the control's visual root is not a
    // RiderControlRoot.
    if (Control?.GetVisualRoot() is not RiderControlRoot riderControlRoot)
      return;

    var action =
      RiderActionBuilder.CreateForAction(myAction);

    (AvaloniaLocator.Current.GetService<IFocusManager>() as FocusManager)?.Focus(Control);
    riderControlRoot.InvokeRemoteAction(action.Build());
  }

  public event EventHandler? CanExecuteChanged;

  #endregion
}
