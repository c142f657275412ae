// Stand-in for the vendor platform's IFindResultConsumer: takes what a search finds.
namespace JetBrains.MelbeTra.Psi.Search
{
  public interface IFindResultConsumer<in T>
  {
    void Consume(T result);
  }
}
