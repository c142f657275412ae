using JetBrains.UI.Icons;

namespace JetBrains.Profiler.ProfilingSessions.Resources
{
  /// <summary>
  /// The icons of the kinds of profiled applications, each named after its class.
  /// </summary>
  public static class AppkindThemedIcons
  {
    public sealed class AnyDotNet { public static readonly IconId Id = new IconId(nameof(AnyDotNet)); }
    public sealed class AnyDotNetMin { public static readonly IconId Id = new IconId(nameof(AnyDotNetMin)); }
    public sealed class CoreclrMin { public static readonly IconId Id = new IconId(nameof(CoreclrMin)); }
    public sealed class Iis { public static readonly IconId Id = new IconId(nameof(Iis)); }
    public sealed class IisExpress { public static readonly IconId Id = new IconId(nameof(IisExpress)); }
    public sealed class IisExpressMin { public static readonly IconId Id = new IconId(nameof(IisExpressMin)); }
    public sealed class IisMin { public static readonly IconId Id = new IconId(nameof(IisMin)); }
    public sealed class MetroApp { public static readonly IconId Id = new IconId(nameof(MetroApp)); }
    public sealed class MetroMin { public static readonly IconId Id = new IconId(nameof(MetroMin)); }
    public sealed class MonoApp { public static readonly IconId Id = new IconId(nameof(MonoApp)); }
    public sealed class MonoAppMin { public static readonly IconId Id = new IconId(nameof(MonoAppMin)); }
    public sealed class Obsolete { public static readonly IconId Id = new IconId(nameof(Obsolete)); }
    public sealed class ObsoleteMin { public static readonly IconId Id = new IconId(nameof(ObsoleteMin)); }
    public sealed class StandaloneApp { public static readonly IconId Id = new IconId(nameof(StandaloneApp)); }
    public sealed class StandaloneMin { public static readonly IconId Id = new IconId(nameof(StandaloneMin)); }
    public sealed class UnitTest { public static readonly IconId Id = new IconId(nameof(UnitTest)); }
    public sealed class UnitTestMin { public static readonly IconId Id = new IconId(nameof(UnitTestMin)); }
    public sealed class UnityApp { public static readonly IconId Id = new IconId(nameof(UnityApp)); }
    public sealed class UnityAppMin { public static readonly IconId Id = new IconId(nameof(UnityAppMin)); }
    public sealed class WcfMin { public static readonly IconId Id = new IconId(nameof(WcfMin)); }
    public sealed class WcfServiceApp { public static readonly IconId Id = new IconId(nameof(WcfServiceApp)); }
    public sealed class WindowsService { public static readonly IconId Id = new IconId(nameof(WindowsService)); }
    public sealed class WindowsServiceMin { public static readonly IconId Id = new IconId(nameof(WindowsServiceMin)); }
  }
}
