/*
 * Declares the settings-backed store of profiling configurations together with built-in defaults
 * of the same key and value shapes. Templates lists each profile kind with an id, display name,
 * icon id, type and a factory for its measurement info. Every template except the excluded ones
 * becomes a default configuration whose configuration id equals its template id, serialized
 * through ConfigurationConverter. The default ordering is derived from those ids, and the
 * per-runtime selections point at them. Static field initializers run in textual order, so
 * Templates and the exclusion set must stay above DefaultConfigurations, which must stay above
 * DefaultConfigurationsOrdering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configurations.Resources;
using JetBrains.Profiler.Configuration.Resources.Configurations.ThemedIcons;
using JetBrains.Profiler.Resources;
using JetBrains.Profiler.Windows;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.HostParameters;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Profiler.Windows.Options;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Profiler.Configurations
{
  [SettingsKey(typeof(CommonSettings), typeof(Strings), "ProfilingConfigurationsSettingDescription")]
  public class ConfigurationsStore
  {
    /// <summary>
    /// Maps a configuration id to a serialized configuration string, the same shape as
    /// DefaultConfigurations.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), "ConfigurationsTouchedOrCreatedByUserSettingDescription")]
    public IIndexedEntry<Guid, string> Configurations;

    /// <summary>
    /// Maps a configuration id to a position, the same shape as DefaultConfigurationsOrdering.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), "ConfigurationOrderIndicesThatAreDifferentFromDefaultOnesSettingDescription")]
    public IIndexedEntry<Guid, int> ConfigurationsOrdering;

    [SettingsIndexedEntry(typeof(Strings), "SetOfRemovedDefaultConfigurationsSettingDescription")]
    public IIndexedEntry<Guid, bool> RemovedDefaultConfigurations;

    /// <summary>
    /// These three entries map each Runtime to a chosen configuration id, mirroring the three
    /// DefaultSelected dictionaries below.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), "LastUsedSelectedConfigurationForEachRuntimeStartProfileActionSettingDescription")]
    public IIndexedEntry<Runtime, Guid> SelectedProfileConfigurationId;

    [SettingsIndexedEntry(typeof(Strings), "LastUsedSelectedConfigurationForEachRuntimeAttachProfilerSettingDescription")]
    public IIndexedEntry<Runtime, Guid> SelectedAttachConfigurationId;

    [SettingsIndexedEntry(typeof(Strings), "LastUsedSelectedConfigurationForEachRuntimeProfileUnitTestsActionSettingDescription")]
    public IIndexedEntry<Runtime, Guid> SelectedProfileTestsConfigurationId;

    /// <summary>
    /// Each expression is a plain member access on one indexed entry, so callers can name an entry
    /// through a typed lambda instead of a string.
    /// </summary>
    public static readonly Expression<Func<ConfigurationsStore, IIndexedEntry<Guid, string>>> ConfigurationsExpr = pc => pc.Configurations;
    public static readonly Expression<Func<ConfigurationsStore, IIndexedEntry<Guid, int>>> ConfigurationsOrderingExpr = pc => pc.ConfigurationsOrdering;
    public static readonly Expression<Func<ConfigurationsStore, IIndexedEntry<Guid, bool>>> RemovedDefaultConfigurationsExpr = pc => pc.RemovedDefaultConfigurations;
    public static readonly Expression<Func<ConfigurationsStore, IIndexedEntry<Runtime, Guid>>> SelectedProfileConfigurationIdExpr = pc => pc.SelectedProfileConfigurationId;
    public static readonly Expression<Func<ConfigurationsStore, IIndexedEntry<Runtime, Guid>>> SelectedAttachConfigurationIdExpr = pc => pc.SelectedAttachConfigurationId;
    public static readonly Expression<Func<ConfigurationsStore, IIndexedEntry<Runtime, Guid>>> SelectedProfileTestsConfigurationIdExpr = pc => pc.SelectedProfileTestsConfigurationId;

    /// <summary>
    /// These ids are shared between the Templates list, the default-selection maps and the
    /// exclusion and memory sets, so every place that uses them refers to the same template.
    /// </summary>
    private const string SamplingGuid = "770F9402-ABB1-4DDD-A7B6-85FC4C0F4E9E";
    private const string ExperimentalSamplingGuid = "E480FF80-CAB3-464C-976D-EED82F8970AC";
    private const string MonoTimelineGuid = "A05C7CE7-E5DE-4156-BE0A-37A49BB0D48F";
    private const string UnityTimelineGuid = "B9E401EF-23DA-4AB1-97E6-B512765AF8D1";
    private const string TimelineGuid = "0B184518-A231-4D7F-A90D-DAC092205D2B";
    private const string MemorySampledGuid = "2DDDEAF3-C9D4-4E5B-8F1D-D61E2CC81214";
    private const string MemoryFullGuid = "3384C39F-CFF4-4113-9523-C9535123F756";

    /// <summary>
    /// Templates in this set stay in Templates but get no entry in DefaultConfigurations, and so
    /// also none in DefaultConfigurationsOrdering.
    /// </summary>
    private static readonly HashSet<Guid> ourTemplatesWithoutDefaultConfigurations =
    [
      new Guid(ExperimentalSamplingGuid)
    ];

    /// <summary>
    /// Windows and Unix variants of one kind share a name and an icon but have distinct ids and
    /// types. Each builder returns a fresh info object on every call, so configurations never share
    /// one.
    /// </summary>
    public static List<TemplateEntry> Templates = new List<TemplateEntry>
    {
      new(SamplingGuid, UITexts.Configurations_Templates_Sampling,
        ConfigurationsThemedIcons.ProfileSampling.Id,
        typeof(Windows.Sampling),
        () => new PerformanceInfo
        {
          MeasureType = MeasureType.Sampling
        }),
      new("2704F639-7A6D-4DC0-8931-351A3F933333", UITexts.Configurations_Templates_Sampling,
        ConfigurationsThemedIcons.ProfileSampling.Id,
        typeof(Unix.Sampling),
        () => new PerformanceInfo
        {
          MeasureType = MeasureType.Sampling,
          MeterKind = MeterKind.UnixMono
        }),
      new(ExperimentalSamplingGuid, UITexts.Configurations_Templates_ExperimentalSampling,
        ConfigurationsThemedIcons.ProfileSamplingNet3.Id,
        typeof(Unix.SamplingExperimental),
        () => new PerformanceInfo
        {
          MeasureType = MeasureType.Sampling,
          MeterKind = MeterKind.UnixMono,
          UseStackWalkAsyncOnUnixBeforeNetCore31 = true
        }),                 
      new("D60DD726-46AB-4804-A161-E74B649DF024", UITexts.Configurations_Templates_Tracing,
        ConfigurationsThemedIcons.ProfileTracing.Id,
        typeof(Windows.Tracing),
        () => new PerformanceInfo
        {
          MeasureType = MeasureType.Tracing
        }),
      new("9BEED0A0-4B7B-4B40-9BB8-C56F30BD8561", UITexts.Configurations_Templates_Tracing,
        ConfigurationsThemedIcons.ProfileTracing.Id,
        typeof(Unix.Tracing),
        () => new PerformanceInfo
        {
          MeasureType = MeasureType.Tracing,
          MeterKind = MeterKind.UnixMono
        }),
      new("B1B41636-C7CB-4F93-8EDC-47F6755E6702", UITexts.Configurations_Templates_LineByLine,
        ConfigurationsThemedIcons.ProfileLineByLine.Id,
        typeof(Windows.LineByLine),
        () => new PerformanceInfo
        {
          MeasureType = MeasureType.LineByLine
        }),
      new(TimelineGuid, UITexts.Configurations_Templates_Timeline,
        ConfigurationsThemedIcons.ProfileTimeline.Id,
        typeof(Windows.Timeline),
        GetDefaultTimelineInfo),                
      new(MonoTimelineGuid, UITexts.Configurations_Templates_TimelineMono,
        ConfigurationsThemedIcons.MonoTimeline.Id,
        typeof(Windows.MonoTimeline),
        GetDefaultTimelineInfo),
      new("B2D7EFEC-69E9-46A4-93A6-5663058E48EA", UITexts.Configurations_Templates_TimelineMono,
        ConfigurationsThemedIcons.MonoTimeline.Id,
        typeof(Unix.MonoTimeline),
        GetDefaultTimelineInfo),      
      new(UnityTimelineGuid, UITexts.Configurations_Templates_TimelineUnity,
        ConfigurationsThemedIcons.UnityTimeline.Id,
        typeof(Windows.UnityTimeline),
        GetDefaultTimelineInfo),
      new("E29C3915-BAA5-4B8A-9568-9FA63797242D", UITexts.Configurations_Templates_TimelineUnity,
        ConfigurationsThemedIcons.UnityTimeline.Id,
        typeof(Unix.UnityTimeline),
        GetDefaultTimelineInfo),
      new("DC424D80-91BA-4784-BE4B-30EF5F0CC119", UITexts.Configurations_Templates_Timeline,
        ConfigurationsThemedIcons.ProfileTimeline.Id,
        typeof(Unix.Timeline),
        GetDefaultTimelineInfo),
      new(MemoryFullGuid, UITexts.Configurations_Templates_MemoryFull,
        ConfigurationsThemedIcons.ProfileMemory.Id,
        typeof(Windows.MemoryFull),
        () =>
        {
          // The full and sampled memory templates differ only in the CollectAllocations value:
          // Full here, Bytes in the sampled ones.
          return new MemoryInfo()
          {
            CollectAllocations = Collect.Full
          };
        }),
      new(MemorySampledGuid, UITexts.Configurations_Templates_MemorySampled,
        ConfigurationsThemedIcons.ProfileMemory.Id,
        typeof(Windows.MemorySampled),
        () =>
        {
          return new MemoryInfo()
          {
            CollectAllocations = Collect.Bytes
          };
        }),
      new("63B6A821-80A9-47C6-B4AB-9BDE5E4417C8", UITexts.Configurations_Templates_MemoryFull,
        ConfigurationsThemedIcons.ProfileMemory.Id,
        typeof(Unix.MemoryFull),
        () =>
        {
          return new MemoryInfo()
          {
            CollectAllocations = Collect.Full
          };
        }),
      new("3A8030E0-5B0F-4DF1-A30A-D3E471630EE4", UITexts.Configurations_Templates_MemorySampled,
        ConfigurationsThemedIcons.ProfileMemory.Id,
        typeof(Unix.MemorySampled),
        () =>
        {
          return new MemoryInfo()
          {
            CollectAllocations = Collect.Bytes
          };
        })      
    };

    /// <summary>
    /// Shared by the timeline templates. It returns a new TimelineInfo on each call, so editing one
    /// configuration's info does not affect another's.
    /// </summary>
    private static TimelineInfo GetDefaultTimelineInfo()
    {
      var info = new TimelineInfo
      {
        // Performance
        ProfileNative = true,
        // Session
        EnableNativeAllocations = false,
        EnableSampleNativeAllocations = true,
        LoadPdb = true,
        AllowBackgroundLoadPdb = true,
      };
      return info;
    }

    /// <summary>
    /// The template id is passed as the configuration id, so every default configuration's key is
    /// its template's id. ToDictionary throws on a duplicate key, so ids of the included templates
    /// must stay unique.
    /// </summary>
    public static readonly Dictionary<Guid, string> DefaultConfigurations = Templates
      .Where(t => !ourTemplatesWithoutDefaultConfigurations.Contains(t.Id.Id))
      .Select(t => CreateConfigurationFromTemplate(t, t.Id.Id))
      .ToDictionary(e => e.ConfigurationId.Id, ConfigurationConverter.Serialize);

    /// <summary>
    /// The Select overload's second argument is the element index, so the first key enumerated gets
    /// 0, the next gets 1, and so on.
    /// </summary>
    public static readonly Dictionary<Guid, int> DefaultConfigurationsOrdering =
      DefaultConfigurations.Keys.Select((k, v) => Pair.Of(k, v)).ToDictionary(p => p.First, p => p.Second);

    /// <summary>
    /// These values are template ids, which are also default configuration ids because of the
    /// mapping in DefaultConfigurations above. The excluded template's id appears in none of these
    /// maps.
    /// </summary>
    public static readonly Dictionary<Runtime, Guid> DefaultSelectedProfileConfigurationId = new Dictionary<Runtime, Guid>
    {
      { Runtime.NetFx, Guid.Parse(SamplingGuid) },
      { Runtime.Core, Guid.Parse(SamplingGuid) },
      { Runtime.Mono, Guid.Parse(MonoTimelineGuid) },
      { Runtime.UnityMono, Guid.Parse(UnityTimelineGuid) },
      { Runtime.MonoTimeline, Guid.Parse(TimelineGuid) },
      { Runtime.Native, Guid.Parse(SamplingGuid) },
    };

    /// <summary>
    /// For attach, most runtimes default to the timeline configuration, and only Core defaults to
    /// sampling.
    /// </summary>
    public static readonly Dictionary<Runtime, Guid> DefaultSelectedAttachConfigurationId =
      new Dictionary<Runtime, Guid>
      {
        { Runtime.NetFx, Guid.Parse(TimelineGuid) },
        { Runtime.Core, Guid.Parse(SamplingGuid) },
        { Runtime.Mono, Guid.Parse(TimelineGuid) },
        { Runtime.UnityMono, Guid.Parse(TimelineGuid) },
        { Runtime.MonoTimeline, Guid.Parse(TimelineGuid) },
        { Runtime.Native, Guid.Parse(TimelineGuid) },
      };

    /// <summary>
    /// Only Native has a default here, so a lookup for any other runtime finds no entry.
    /// </summary>
    public static readonly Dictionary<Runtime, Guid> DefaultSelectedProfileTestsConfigurationId = new Dictionary<Runtime, Guid>
    {
      { Runtime.Native, Guid.Parse(SamplingGuid) },
    };
    
    /// <summary>
    /// Holds only the two sampled-memory templates; the full-memory templates are not in this set.
    /// </summary>
    private static readonly HashSet<Guid> MemoryAttachTemplates =
    [
      Guid.Parse(MemorySampledGuid),
      Guid.Parse("3A8030E0-5B0F-4DF1-A30A-D3E471630EE4")
    ];

    /// <summary>
    /// Returns true only for ids in MemoryAttachTemplates. For example, the id in MemoryFullGuid
    /// returns false.
    /// </summary>
    public static bool IsMemoryAttachTemplate(Guid templateId) => MemoryAttachTemplates.Contains(templateId);
    
    /// <summary>
    /// Builds a configuration with the template's id and name, calling its InfoBuilder for fresh
    /// info. The caller chooses the configuration id, which lets a copy get a new id while the
    /// default reuses the template id.
    /// </summary>
    public static ConfigurationEntry CreateConfigurationFromTemplate(TemplateEntry t, Guid configurationGuid)
    {
      // Apart from Info, every part is a new default object: a standalone argument, default core
      // options and local host parameters.
      var profileConfiguration = new ProfileConfiguration
      {
        Info = t.InfoBuilder.Invoke(),
        Argument = new StandaloneArgument(),
        CoreOptions = new CoreOptions(),
        HostParameters = new LocalHostParameters()
      };
      return new ConfigurationEntry(t.Id.Id, configurationGuid, t.Name, profileConfiguration);
    }
  }
}
