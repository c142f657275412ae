// Stand-in for the vendor platform's UnitTestDataConstants: the data of the unit-test windows in an action's context (the session and its window, the tree).
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;

namespace JetBrains.MelbeTra.UnitTestFramework.Actions
{
  public static class UnitTestDataConstants
  {
    public static readonly DataConstant<IUnitTestTreeViewModel> TREE = new DataConstant<IUnitTestTreeViewModel>("UnitTest.TREE");

    public static class Session
    {
      public static readonly SessionDataConstant IN_CONTEXT = new SessionDataConstant("UnitTest.Session.IN_CONTEXT");
    }

    public sealed class SessionDataConstant : DataConstant<IUnitTestSession>
    {
      public SessionDataConstant(string name) : base(name)
      {
        Tree = new DataConstant<IUnitTestSessionTreeViewModel>(name + ".Tree");
        Elements = new ElementsDataConstants(name + ".Elements");
      }

      public DataConstant<IUnitTestSessionTreeViewModel> Tree { get; }

      /// <summary>The session's tests in the context: those selected, and all of them.</summary>
      public ElementsDataConstants Elements { get; }
    }

    public sealed class ElementsDataConstants
    {
      public ElementsDataConstants(string name)
      {
        Selected = new DataConstant<UnitTestElements>(name + ".Selected");
        All = new DataConstant<UnitTestElements>(name + ".All");
      }

      public DataConstant<UnitTestElements> Selected { get; }
      public DataConstant<UnitTestElements> All { get; }
    }
  }
}
