// Stand-in for the vendor platform's IUndoRedoHandler: a change that can be done and undone.
namespace JetBrains.Util
{
  public interface IUndoRedoHandler
  {
    void Do();
  }
}
