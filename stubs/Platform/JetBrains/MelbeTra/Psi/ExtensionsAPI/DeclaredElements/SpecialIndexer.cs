// Stand-in for the vendor platform's SpecialIndexer: the indexer of an array or pointer, which the runtime serves with no call.
namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.DeclaredElements
{
  public abstract class SpecialIndexer
  {
  }
}
