// Stand-in for the vendor platform's UndoManager: the undo of the editors' changes (the IDE's editors keep
// their own undo, so the backend's keeps none).
namespace JetBrains.Application.Components
{
  [ShellComponent]
  public class UndoManager
  {
  }
}
