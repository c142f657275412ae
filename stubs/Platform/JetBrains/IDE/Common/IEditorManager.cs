// Stand-in for the vendor platform's IEditorManager of the IDE's common services: the manager of
// the editors as the daemon takes it (JetBrains.IDE.IEditorManager extends it).
namespace JetBrains.IDE.Common
{
  public interface IEditorManager
  {
  }
}
