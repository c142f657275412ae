// Stand-in for the vendor platform's IUnitTestSessionRunWindow: a window that shows a tree of tests.
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  public interface IUnitTestSessionRunWindow : IUnitTestTreeViewModel
  {
  }
}
