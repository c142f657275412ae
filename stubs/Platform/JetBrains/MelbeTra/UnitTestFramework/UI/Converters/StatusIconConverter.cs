// Stand-in for the vendor platform's StatusIconConverter: the icon of a node's status.
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Converters
{
  public static class StatusIconConverter
  {
    public static IconId Convert(UnitTestStatusTuple status, bool outdated)
    {
      var s = status.Merged;
      if (s.Has(UnitTestStatus.Running)) return UnitTestingThemedIcons.RunningTest.Id;
      if (s.Has(UnitTestStatus.Pending)) return UnitTestingThemedIcons.TestPending.Id;
      if (s.Has(UnitTestStatus.Aborted)) return UnitTestingThemedIcons.StatusAborted.Id;
      if (s.Has(UnitTestStatus.Failed)) return outdated ? UnitTestingThemedIcons.StatusFailedPassive.Id : UnitTestingThemedIcons.StatusFailed.Id;
      if (s.Has(UnitTestStatus.Success)) return UnitTestingThemedIcons.StatusSuccess.Id;
      if (s.Has(UnitTestStatus.Ignored)) return UnitTestingThemedIcons.StatusIgnored.Id;
      if (s.Has(UnitTestStatus.Inconclusive)) return UnitTestingThemedIcons.StatusInconclusive.Id;
      return UnitTestingThemedIcons.StatusUnknown.Id;
    }
  }
}
