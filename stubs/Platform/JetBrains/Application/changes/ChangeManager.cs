// Stand-in for the vendor platform's ChangeManager: the hub through which the shell's models
// (documents, project model) tell of their changes; a host here.
namespace JetBrains.Application.changes
{
  [ShellComponent]
  public class ChangeManager
  {
  }
}
