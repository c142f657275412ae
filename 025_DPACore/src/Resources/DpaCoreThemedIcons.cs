using System;
using JetBrains.UI.Icons;
using JetBrains.UI.Icons.CompiledIcons;

namespace DPA.Core.resources.DpaCore.ThemedIcons
{
  /// <summary>
  /// The icons of the runtime analysis' core, each named after its class in the core's icon pack.
  /// </summary>
  public static class DpaCoreThemedIcons
  {
    private static readonly Lazy<string> Pack = new Lazy<string>(() => "DpaCore");

    public sealed class DpaLogo { public static readonly IconId Id = new CompiledIconId(Pack, nameof(DpaLogo)); }
    public sealed class Closure { public static readonly IconId Id = new CompiledIconId(Pack, nameof(Closure)); }
    public sealed class Loh { public static readonly IconId Id = new CompiledIconId(Pack, nameof(Loh)); }
    public sealed class Soh { public static readonly IconId Id = new CompiledIconId(Pack, nameof(Soh)); }
  }
}
