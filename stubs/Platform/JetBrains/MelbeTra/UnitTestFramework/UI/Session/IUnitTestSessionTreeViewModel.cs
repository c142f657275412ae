// Stand-in for the vendor platform's IUnitTestSessionTreeViewModel: the view model of a session's window: the session, its title and tree.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  public interface IUnitTestSessionTreeViewModel : IUnitTestTreeViewModel
  {
    IUnitTestSession Session { get; }
    IProperty<string> Title { get; }
    new IUnitTestSessionTree TreeModel { get; }
  }
}
