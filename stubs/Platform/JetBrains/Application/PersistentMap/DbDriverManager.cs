// Stand-in for the vendor platform's DbDriverManager: the shell's driver of the caches' databases.

namespace JetBrains.Application.PersistentMap
{
  [ShellComponent]
  public class DbDriverManager
  {
  }
}
