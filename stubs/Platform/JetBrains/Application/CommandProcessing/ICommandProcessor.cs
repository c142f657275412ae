// Stand-in for the vendor platform's ICommandProcessor: the user commands that the shell runs,
// with the changes each of them made, for undo.
using JetBrains.Util;

namespace JetBrains.Application.CommandProcessing
{
  public interface ICommandProcessor
  {
    void AddUndoRedoHandler(IUndoRedoHandler handler);

    /// <summary>A user command of the name, until the cookie is disposed.</summary>
    System.IDisposable UsingCommand(string name);
  }
}
