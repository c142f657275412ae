// Stand-in for the vendor platform's IUnitTestSessionFilter: a filter of the tests that a session's
// tree shows.
namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public interface IUnitTestSessionFilter
  {
  }
}
