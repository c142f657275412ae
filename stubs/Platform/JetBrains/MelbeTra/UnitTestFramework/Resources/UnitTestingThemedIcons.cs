// Stand-in for the vendor platform's UnitTestingThemedIcons: the icons of the unit-test windows, one class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.UnitTestFramework.Resources
{
  public static class UnitTestingThemedIcons
  {
    public sealed class Mstest : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Mstest));
    }
    public sealed class RunAll : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(RunAll));
    }
    public sealed class RunTest : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(RunTest));
    }
    public sealed class RunningTest : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(RunningTest));
    }
    public sealed class Session : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Session));
    }
    public sealed class StatusAborted : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusAborted));
    }
    public sealed class StatusFailed : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusFailed));
    }
    public sealed class StatusFailedPassive : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusFailedPassive));
    }
    public sealed class StatusIgnored : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusIgnored));
    }
    public sealed class StatusInconclusive : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusInconclusive));
    }
    public sealed class StatusSuccess : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusSuccess));
    }
    public sealed class StatusUnknown : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(StatusUnknown));
    }
    public sealed class TestFixture : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TestFixture));
    }
    public sealed class TestFixtureToolWindow : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TestFixtureToolWindow));
    }
    public sealed class TestMethod : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TestMethod));
    }
    public sealed class TestMethodToolWindow : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TestMethodToolWindow));
    }
    public sealed class TestPending : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TestPending));
    }
  }
}
