// Stand-in for the vendor platform's UnitTestPredefinedGrouping: a named grouping that a window offers (here the trees' own one).

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public class UnitTestPredefinedGrouping : IUnitTestTreePredefinedPresentation
  {
    public UnitTestPredefinedGrouping(string name, IUnitTestTreeGroupProviderMarker[] providers)
    {
      Name = name;
      Providers = providers;
    }

    public string Name { get; }
    public IUnitTestTreeGroupProviderMarker[] Providers { get; }

    public static UnitTestPredefinedGrouping[] GetPredefinedGroupings() =>
      new[] { new UnitTestPredefinedGrouping("Projects and classes", UnitTestSessionTreeGroupings.Providers) };
  }

  public interface IUnitTestTreePredefinedPresentation
  {
    string Name { get; }
  }
}
