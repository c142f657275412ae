// Stand-in for the vendor platform's groupings of a session's tree: the trees group by project, then class.
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public static class UnitTestSessionTreeGroupings
  {
    internal static readonly IUnitTestSessionTreePresentation[] Providers = { new Grouping("Project"), new Grouping("Class") };

    public static IUnitTestSessionTreePresentation[] GetSessionProviders(ISolution solution, IUnitTestSession session) => Providers;

    private sealed class Grouping : IUnitTestSessionTreePresentation
    {
      public Grouping(string key) => Key = key;
      public string Key { get; }
    }
  }

  public interface IUnitTestSessionTreePresentation : IUnitTestTreeGroupProviderMarker
  {
  }
}
