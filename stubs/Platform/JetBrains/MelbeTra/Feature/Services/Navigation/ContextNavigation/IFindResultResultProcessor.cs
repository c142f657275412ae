// Stand-in for the vendor platform's IFindResultResultProcessor: what processes the results of a
// search (no member of it is called here).
namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface IFindResultResultProcessor
  {
  }
}
