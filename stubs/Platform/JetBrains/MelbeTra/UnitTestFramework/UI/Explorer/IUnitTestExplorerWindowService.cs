// Stand-in for the vendor platform's IUnitTestExplorerWindowService: the unit-test explorer window.
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Explorer
{
  public interface IUnitTestExplorerWindowService
  {
    void OpenInExplorer(Int32<IUnitTestElement> elementId);
  }
}
