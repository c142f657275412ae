// Stand-in for the vendor platform's UnitTestIconManager: the icon of a test's result state.
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.UI.Converters;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.UnitTestFramework.UI
{
  public static class UnitTestIconManager
  {
    public static IconId GetStateImage(UnitTestStatus status, bool outdated) =>
      StatusIconConverter.Convert(new UnitTestStatusTuple(status, UnitTestStatus.None), outdated);
  }
}
