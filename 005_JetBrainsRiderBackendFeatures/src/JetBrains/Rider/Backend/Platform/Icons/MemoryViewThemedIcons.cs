using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Platform.Icons
{
  /// <summary>
  /// The icons of the debugger's memory view, one class each, with its id.
  /// </summary>
  public static class MemoryViewThemedIcons
  {
    public sealed class MemoryView : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(MemoryView));
    }
  }
}
