/*
 * Gives each icon in one compiled icon pack a fixed identifier. Every nested class holds a single
 * static IconId built from the shared pack name and the class's own name. The icon name comes from
 * nameof, so renaming a nested class changes which icon it looks up, and class names must match
 * the icon names in the pack. Each Id is initialized no later than the first access to its class's
 * Id field.
 */
using System;
using JetBrains.UI.Icons;
using JetBrains.UI.Icons.CompiledIcons;

namespace JetBrains.Profiler.ProfilingSessions.Resources
{
  /// <summary>
  /// The icons of the kinds of profiled applications, each named after its class in the icon pack of its kind.
  /// </summary>
  public static class AppkindThemedIcons
  {
    /// <summary>
    /// The pack name that every Id below shares. The Lazy only wraps a constant, and it is handed
    /// to CompiledIconId as the Lazy itself, not as its Value.
    /// </summary>
    private static readonly Lazy<string> Pack = new Lazy<string>(() => "ProfilerApplicationKinds");

    /// <summary>
    /// Most icons come as a full and a Min variant, for example AnyDotNet and AnyDotNetMin. Each
    /// variant is its own class and names its own entry in the pack.
    /// </summary>
    public sealed class AnyDotNet { public static readonly IconId Id = new CompiledIconId(Pack, nameof(AnyDotNet)); }
    public sealed class AnyDotNetMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(AnyDotNetMin)); }
    public sealed class CoreclrMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(CoreclrMin)); }
    public sealed class Iis { public static readonly IconId Id = new CompiledIconId(Pack, nameof(Iis)); }
    public sealed class IisExpress { public static readonly IconId Id = new CompiledIconId(Pack, nameof(IisExpress)); }
    public sealed class IisExpressMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(IisExpressMin)); }
    public sealed class IisMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(IisMin)); }
    public sealed class MetroApp { public static readonly IconId Id = new CompiledIconId(Pack, nameof(MetroApp)); }
    public sealed class MetroMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(MetroMin)); }
    public sealed class MonoApp { public static readonly IconId Id = new CompiledIconId(Pack, nameof(MonoApp)); }
    public sealed class MonoAppMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(MonoAppMin)); }
    public sealed class Obsolete { public static readonly IconId Id = new CompiledIconId(Pack, nameof(Obsolete)); }
    public sealed class ObsoleteMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ObsoleteMin)); }
    public sealed class StandaloneApp { public static readonly IconId Id = new CompiledIconId(Pack, nameof(StandaloneApp)); }
    public sealed class StandaloneMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(StandaloneMin)); }
    public sealed class UnitTest { public static readonly IconId Id = new CompiledIconId(Pack, nameof(UnitTest)); }
    public sealed class UnitTestMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(UnitTestMin)); }
    public sealed class UnityApp { public static readonly IconId Id = new CompiledIconId(Pack, nameof(UnityApp)); }
    public sealed class UnityAppMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(UnityAppMin)); }
    public sealed class WcfMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(WcfMin)); }
    public sealed class WcfServiceApp { public static readonly IconId Id = new CompiledIconId(Pack, nameof(WcfServiceApp)); }
    public sealed class WindowsService { public static readonly IconId Id = new CompiledIconId(Pack, nameof(WindowsService)); }
    public sealed class WindowsServiceMin { public static readonly IconId Id = new CompiledIconId(Pack, nameof(WindowsServiceMin)); }
  }
}
