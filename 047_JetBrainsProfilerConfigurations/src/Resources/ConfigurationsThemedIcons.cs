using JetBrains.UI.Icons;

namespace JetBrains.Profiler.Configuration.Resources.Configurations.ThemedIcons
{
  /// <summary>
  /// The icons of the profiling configurations' templates, each named after its class.
  /// </summary>
  public static class ConfigurationsThemedIcons
  {
    public sealed class ProfileSampling { public static readonly IconId Id = new IconId(nameof(ProfileSampling)); }
    public sealed class ProfileSamplingNet3 { public static readonly IconId Id = new IconId(nameof(ProfileSamplingNet3)); }
    public sealed class ProfileTracing { public static readonly IconId Id = new IconId(nameof(ProfileTracing)); }
    public sealed class ProfileLineByLine { public static readonly IconId Id = new IconId(nameof(ProfileLineByLine)); }
    public sealed class ProfileTimeline { public static readonly IconId Id = new IconId(nameof(ProfileTimeline)); }
    public sealed class MonoTimeline { public static readonly IconId Id = new IconId(nameof(MonoTimeline)); }
    public sealed class UnityTimeline { public static readonly IconId Id = new IconId(nameof(UnityTimeline)); }
    public sealed class ProfileMemory { public static readonly IconId Id = new IconId(nameof(ProfileMemory)); }
  }
}
