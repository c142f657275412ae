// Stand-in for the vendor platform's RunMarkersThemedIcons: the icons of the run markers, one class
// each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.UI.ThemedIcons
{
  public static class RunMarkersThemedIcons
  {
    public sealed class RunActions : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(RunActions));
    }

    public sealed class RunThis : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(RunThis));
    }

    public sealed class DebugThis : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(DebugThis));
    }
  }
}
