/*
 * Declares the icon ids of the configuration templates. Each nested class has a static Id that
 * pairs the shared pack name with the class's own name, taken through nameof.
 */
using System;
using JetBrains.UI.Icons;
using JetBrains.UI.Icons.CompiledIcons;

namespace JetBrains.Profiler.Configuration.Resources.Configurations.ThemedIcons
{
  /// <summary>
  /// The icons of the profiling configurations' templates, each named after its class in the icon pack of its kind.
  /// </summary>
  public static class ConfigurationsThemedIcons
  {
    /// <summary>
    /// Every id below shares this one Lazy instance, so they all refer to the same pack.
    /// </summary>
    private static readonly Lazy<string> Pack = new Lazy<string>(() => "ProfilerConfigurations");

    /// <summary>
    /// Renaming a nested class changes the icon name it looks up, since that name comes from
    /// nameof. Each Id is created when its class is first used.
    /// </summary>
    public sealed class ProfileSampling { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ProfileSampling)); }
    public sealed class ProfileSamplingNet3 { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ProfileSamplingNet3)); }
    public sealed class ProfileTracing { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ProfileTracing)); }
    public sealed class ProfileLineByLine { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ProfileLineByLine)); }
    public sealed class ProfileTimeline { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ProfileTimeline)); }
    public sealed class MonoTimeline { public static readonly IconId Id = new CompiledIconId(Pack, nameof(MonoTimeline)); }
    public sealed class UnityTimeline { public static readonly IconId Id = new CompiledIconId(Pack, nameof(UnityTimeline)); }
    public sealed class ProfileMemory { public static readonly IconId Id = new CompiledIconId(Pack, nameof(ProfileMemory)); }
  }
}
