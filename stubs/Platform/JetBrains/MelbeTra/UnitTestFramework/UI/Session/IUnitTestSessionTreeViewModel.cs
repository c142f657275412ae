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

    /// <summary>The ids of the tests selected in the session's tree (null: none).</summary>
    IProperty<System.Collections.Generic.IReadOnlySet<JetBrains.Util.dataStructures.TypedIntrinsics.Int32<JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement>>> SelectedElements { get; }
  }
}
