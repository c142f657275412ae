// Stand-in for the vendor platform's TodoItemHighlightingBase: the highlighting of a TODO item of a
// file's comments.
namespace JetBrains.MelbeTra.Daemon.Specific.TodoItems
{
  public abstract class TodoItemHighlightingBase
  {
  }
}
