// Stand-in for the vendor platform's data of the safe-delete refactoring given without its page.
namespace JetBrains.MelbeTra.Refactorings.SafeDeleteTheSecond
{
  public class SafeDeleteDataProvider
  {
  }
}
