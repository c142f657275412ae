// Stand-in for the vendor platform's command processor: keeps the changes of the commands, last
// one on top, for undo.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.CommandProcessing
{
  [ShellComponent]
  public class CommandProcessor : ICommandProcessor
  {
    private readonly Stack<IUndoRedoHandler> myUndoStack = new Stack<IUndoRedoHandler>();

    public void AddUndoRedoHandler(IUndoRedoHandler handler) => myUndoStack.Push(handler);

    public System.IDisposable UsingCommand(string name) => JetBrains.DataFlow.Disposable.CreateAction(() => { });
  }
}
