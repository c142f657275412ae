// Stand-in for the vendor platform's MoveToNamespaceDataProvider: the namespace a move goes to, given
// without the refactoring's page.
namespace JetBrains.MelbeTra.Refactorings.Move.MoveToNamespace
{
  public class MoveToNamespaceDataProvider
  {
    public MoveToNamespaceDataProvider(string targetNamespace) { TargetNamespace = targetNamespace; }

    public string TargetNamespace { get; }
  }
}
