// Stand-in for the vendor platform's ClipboardHandler: a handler of the paste action that runs around
// the next handler (the plain paste last).
using System;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;

namespace JetBrains.MelbeTra.Feature.Services.Clipboard
{
  public sealed class ClipboardHandler
  {
    private ClipboardHandler(Action<IDataContext, DelegateExecute> paste, ClipboardHandlerPriority priority)
    {
      Paste = paste;
      Priority = priority;
    }

    public Action<IDataContext, DelegateExecute> Paste { get; }
    public ClipboardHandlerPriority Priority { get; }

    public static ClipboardHandler Of(Action<IDataContext, DelegateExecute> paste, ClipboardHandlerPriority priority) =>
      new ClipboardHandler(paste, priority);
  }
}
