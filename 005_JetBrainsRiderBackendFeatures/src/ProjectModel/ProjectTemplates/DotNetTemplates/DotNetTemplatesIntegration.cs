/*
 * Loads .NET template-engine templates from per-SDK package sources and from global settings
 * packages, records in shared caches which SDK and CLI path each template came from, and turns
 * project templates into Rider protocol models. Both load methods return the whole cached list
 * when allowed; otherwise each source gets its own TemplatePackageManager built by
 * CreateEngineEnvironmentSettings, rebuilds its cache and contributes templates.
 * GetTemplateListRaw then filters templates by OS and classification, maps every parameter to an
 * option model and pairs each model with an expander. The SDK cache must be filled before
 * GetTemplateListRaw reads it. Cleanup clears static template-processor state by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using JetBrains.Application;
using JetBrains.Application.Notifications;
using JetBrains.Application.platforms;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Reflection;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TemplateEngine;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Abstractions.TemplatePackage;
using Microsoft.TemplateEngine.Core.Util;
using Microsoft.TemplateEngine.Edge;
using Microsoft.TemplateEngine.Edge.BuiltInManagedProvider;
using Microsoft.TemplateEngine.Edge.Settings;
using Microsoft.TemplateEngine.Orchestrator.RunnableProjects;
using Microsoft.TemplateEngine.Utils;
using JetKeyValuePair = JetBrains.Collections.JetKeyValuePair;
using JetPlatform = JetBrains.HabitatDetector.JetPlatform;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  /// <summary>
  /// Shell-wide component that keeps the parameter providers' options and the template caches for
  /// every call.
  /// </summary>
  [ShellComponent]
  public class DotNetTemplatesIntegration
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly DotNetTemplatesMatcher myTemplatesMatcher;
    private readonly DotNetTemplatesCache myTemplatesCache;
    private readonly DotNetTemplatesSdkCache myTemplatesSdkCache;
    private readonly DotNetTemplatesCliExePathCache myTemplatesCliExePathCache;

    private readonly RiderSolutionManager mySolutionManager;
    private readonly UserNotifications myUserNotifications;
    private readonly RiderTargetFrameworkProvider myTargetFrameworkProvider;

    /// <summary>
    /// Keyed by lowercased parameter name, so GetTemplateListRaw must lowercase names the same way
    /// before looking them up.
    /// </summary>
    private readonly Dictionary<string, DotNetTemplateParameter> myWellKnownTemplateParameters =
      new Dictionary<string, DotNetTemplateParameter>();

    public DotNetTemplatesIntegration(Lifetime lifetime, ILogger logger, DotNetTemplatesMatcher templatesMatcher,
      DotNetTemplatesCache templatesCache, DotNetTemplatesSdkCache templatesSdkCache,
      DotNetTemplatesCliExePathCache templatesCliExePathCache,
      RiderSolutionManager solutionManager, IEnumerable<IDotNetTemplateParameterProvider> parameterProviders,
      UserNotifications userNotifications, RiderTargetFrameworkProvider targetFrameworkProvider)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myTemplatesMatcher = templatesMatcher;
      myTemplatesCache = templatesCache;
      myTemplatesSdkCache = templatesSdkCache;
      myTemplatesCliExePathCache = templatesCliExePathCache;
      mySolutionManager = solutionManager;
      myUserNotifications = userNotifications;
      myTargetFrameworkProvider = targetFrameworkProvider;

      // Providers are added in ascending Priority order. A failure while adding one provider's
      // options is logged by logger.Catch, and the loop goes on to the next provider.
      foreach (var provider in parameterProviders.OrderBy(x => x.Priority))
      {
        var options = provider.Get().ToDictionary(x => x.Name.ToLower());
        logger.Catch(() => { myWellKnownTemplateParameters.AddRange(options); });
      }
    }

    [NotNull]
    public TemplatesList LoadTemplates([NotNull] OneToSetMap<RdProjectTemplateSdk, FileSystemPath> sources,
      bool creatingSolution, bool useCachedTemplates)
    {
      // The cached path ignores sources entirely, and templates from a previous load are returned
      // as they were.
      if (useCachedTemplates && myTemplatesCache.TryGetValue(out var templateInfos))
      {
        return GetTemplateList(templateInfos);
      }
      var allTemplateInfos = new List<ITemplateInfo>();
      foreach (var (sdk, paths) in sources)
      {
        // Each SDK gets its own manager whose only package provider factory covers that SDK's
        // paths. The manager is disposed at the end of each iteration.
        using var manager = new TemplatePackageManager(CreateEngineEnvironmentSettings((typeof(ITemplatePackageProviderFactory),
          new RiderTemplatePackageProviderFactory(paths))));
        // Returns after at most 30 seconds whether or not the rebuild finished. GetTemplatesAsync
        // then blocks on Result for whatever the cache holds.
        manager.RebuildTemplateCacheAsync(CancellationToken.None).Wait(TimeSpan.FromSeconds(30));
        var templates = manager.GetTemplatesAsync(CancellationToken.None).Result;
        allTemplateInfos.AddRange(templates);
        myTemplatesSdkCache.Register(sdk, templates);
      }
      myTemplatesCache.Register(allTemplateInfos);
      return GetTemplateList(allTemplateInfos);
    }

    public ValueTuple<IReadOnlyCollection<RdProjectTemplate2>, IReadOnlyCollection<IProjectTemplateExpander>> LoadTemplatesRaw(Lifetime sessionLifetime, [NotNull] OneToSetMap<SourcesKey, FileSystemPath> sources,
      bool creatingSolution, bool useCachedTemplates)
    {
      if (useCachedTemplates && myTemplatesCache.TryGetValue(out var templateInfos))
      {
        return GetTemplateListRaw(sessionLifetime, creatingSolution, templateInfos);
      }
      var allTemplateInfos = new List<ITemplateInfo>();
      // Identity sets are kept per SDK, so sources that share an SDK don't duplicate each other.
      // For example, if two sources with the same Sdk but different CLI paths both hold template
      // X, only the first one's X is kept and registered with its CLI path.
      var templateInfoIdHashSetPerSdk = new Dictionary<RdProjectTemplateSdk, HashSet<string>>();

      foreach (var (sourceKey, paths) in sources)
      {
        var sdk = sourceKey.Sdk;
        var templateInfoIdHashSet = templateInfoIdHashSetPerSdk.GetOrCreateValue(sdk, () => new HashSet<string>());

        var sourceTemplateInfos = GetTemplateInfos(new RiderTemplatePackageProviderFactory(paths), allTemplateInfos, templateInfoIdHashSet);
        foreach (var templateInfo in sourceTemplateInfos)
        {
          // Sources of unknown SDK may be reassigned to AnyNetSdk by TryGuessSDK; otherwise the
          // source's own SDK is kept.
          var actualSdk = sdk.Equals(ProjectTemplatesHost.Unknown) ? TryGuessSDK(templateInfo) ?? sdk : sdk;
          myTemplatesSdkCache.Register(actualSdk, templateInfo);
          myTemplatesCliExePathCache.Register(sourceKey.DotnetCliExePath, templateInfo);
        }
      }

      // Global settings packages are checked for duplicates against the Unknown and AnyNetSdk sets
      // together; missing sets are created empty. ToHashSet builds a new set, so identities added
      // by GetTemplateInfos don't flow back into the per-SDK dictionary.
      var anySdkTemplateInfoIdHashSet = templateInfoIdHashSetPerSdk.GetOrCreateValue(ProjectTemplatesHost.Unknown, () => new HashSet<string>())
        .Concat(templateInfoIdHashSetPerSdk.GetOrCreateValue(ProjectTemplatesHost.AnyNetSdk, () => new HashSet<string>()))
        .ToHashSet();
      var globalSettingsTemplateInfos = GetTemplateInfos(new GlobalSettingsTemplatePackageProviderFactory(), allTemplateInfos, anySdkTemplateInfoIdHashSet);
      myTemplatesSdkCache.Register(ProjectTemplatesHost.AnyNetSdk, globalSettingsTemplateInfos);
      // Global templates have no CLI path, so null is registered for them.
      myTemplatesCliExePathCache.Register(null, globalSettingsTemplateInfos);

      myTemplatesCache.Register(allTemplateInfos);
      return GetTemplateListRaw(sessionLifetime, creatingSolution, allTemplateInfos);
    }

    [CanBeNull]
    private RdProjectTemplateSdk TryGuessSDK(ITemplateInfo templateInfo)
    {
      // Returns AnyNetSdk for Roslyn-platform templates (compared case-insensitively) and for any
      // template whose author isn't "JetBrains", including a null author. Only non-Roslyn
      // JetBrains-authored templates get null, and the caller then keeps Unknown.
      if (DotNetTemplatesMatcher.GetPlatform(templateInfo).Equals("Roslyn", StringComparison.OrdinalIgnoreCase)
        || templateInfo.Author?.Equals("JetBrains", StringComparison.OrdinalIgnoreCase) != true)
      {
        return ProjectTemplatesHost.AnyNetSdk;
      }

      return null;
    }

    [NotNull]
    private IReadOnlyList<ITemplateInfo> GetTemplateInfos([NotNull] ITemplatePackageProviderFactory templatePackageProviderFactory, [NotNull] List<ITemplateInfo> allTemplateInfos, [NotNull] HashSet<string> templateInfoIdHashSet)
    {
      // Same engine setup as LoadTemplates, except that the package provider factory is supplied
      // by the caller.
      using var manager = new TemplatePackageManager(CreateEngineEnvironmentSettings((typeof(ITemplatePackageProviderFactory), templatePackageProviderFactory)));
      manager.RebuildTemplateCacheAsync(CancellationToken.None).Wait(TimeSpan.FromSeconds(30));
      // We don't want to match duplicates templates.
      var globalSettingsTemplateInfos = manager.GetTemplatesAsync(CancellationToken.None).Result.Where(x => !templateInfoIdHashSet.Contains(x.Identity)).ToIReadOnlyList();
      // Mutates both caller-owned collections, so later calls with the same set skip identities
      // kept here.
      allTemplateInfos.AddRange(globalSettingsTemplateInfos);
      templateInfoIdHashSet.AddRange(globalSettingsTemplateInfos.Select(x => x.Identity));
      return globalSettingsTemplateInfos;
    }

    [NotNull]
    private TemplatesList GetTemplateList([NotNull] List<ITemplateInfo> templateInfos)
    {
      // Only project templates reach the matcher, which builds the resulting list.
      var projectTemplates = templateInfos
        .Where(x => x.IsProjectTemplate()).ToList();

      return myTemplatesMatcher.Match(projectTemplates);
    }

    private ValueTuple<IReadOnlyCollection<RdProjectTemplate2>, IReadOnlyCollection<IProjectTemplateExpander>> GetTemplateListRaw(Lifetime sessionLifetime,
      bool creatingSolution, [NotNull] List<ITemplateInfo> templateInfos)
    {
      var projectTemplates = templateInfos.Where(x => x.IsProjectTemplate()).ToList();
      var templates = new List<RdProjectTemplate2>();
      var expanders = new List<IProjectTemplateExpander>();

      // Resolved once per call and handed to parameter providers through context under the key
      // "ISolutionToolset".
      var toolset = GetSolutionToolset(sessionLifetime, creatingSolution);

      var context = new Dictionary<string, object>
      {
        {"ISolutionToolset", toolset}
      };
      foreach (var ti in projectTemplates)
      {
        if (ShouldSkipTemplate(ti))
          continue;

        // The SDK comes from the cache filled by the load methods and drives the Unix skip rule
        // and framework substitution.
        var templateSdk = myTemplatesSdkCache.Get(ti);

        // The info pairs use localized labels, and multi-valued fields are joined with "; ".
        var projectTemplate = new RdProjectTemplate2(
          ti.Identity,
          ti.Name,
          ti.DefaultName ?? string.Empty,
          ti.Description ?? string.Empty,
          templateSdk,
          new List<RdStringPair>
          {
            new RdStringPair(Strings.ShortName_Text, string.Join("; ", ti.ShortNameList)),
            new RdStringPair(Strings.Identity_Text, ti.Identity),
            new RdStringPair(Strings.GroupID_Text, ti.GroupIdentity ?? string.Empty),
            new RdStringPair(Strings.Author_Text, ti.Author ?? string.Empty),
            new RdStringPair(Strings.Classifications_Text, string.Join("; ", ti.Classifications))
          },
          ti.Classifications.ToList(),
          ti.Parameters.Select(parameter =>
          {
            // Lowercased to match the constructor's keys. If the provider returns null, the
            // parameter falls through to the generic mapping by data type.
            if (myWellKnownTemplateParameters.TryGetValue(parameter.Name.ToLower(),
              out var templateParameter))
            {
              var templateOption = templateParameter.CreateContent(ti, parameter, context);
              if (templateOption != null)
                return templateOption;
            }

            // Falls back to the raw name when the display name is null or empty.
            var displayName = string.IsNullOrEmpty(parameter.DisplayName) ? parameter.Name : parameter.DisplayName;

            // A null DataType, or any type other than bool or choice, produces a text option.
            switch (parameter.DataType?.ToLower())
            {
              case "bool":
                // When the default value doesn't convert to a bool, GetValueOrDefault yields
                // false.
                RdProjectTemplateBoolOption boolOption =
                  new RdProjectTemplateBoolOption(parameter.DefaultValue.ToBool().GetValueOrDefault(),
                    parameter.Name, displayName, parameter.Description);

                return boolOption;
              case "choice":
                var defaultChoice = parameter.DefaultValue;
                // Null Choices produce an empty list, and each choice's label falls back to its
                // key.
                var choices = parameter.Choices?.Select(choice =>
                  new RdProjectTemplateChoice(choice.Key,
                    string.IsNullOrEmpty(choice.Value.DisplayName) ? choice.Key : choice.Value.DisplayName))
                  .ToList() ?? EmptyList<RdProjectTemplateChoice>.Instance.ToList();

                RdProjectTemplateChoiceOption choiceOption =
                  new RdProjectTemplateChoiceOption(defaultChoice, choices, parameter.Name, displayName,
                    parameter.Description);

                return choiceOption;
              default:
                // The default text may be replaced by a concrete framework name; see
                // ReplaceFrameworkWildcardsJustForTests.
                RdProjectTemplateTextOption textOption =
                  new RdProjectTemplateTextOption(ReplaceFrameworkWildcardsJustForTests(templateSdk, parameter),
                    parameter.Name, displayName, parameter.Description);

                return (RdProjectTemplateOption) textOption;
            }
          }).ToList(),
          ti.TagsCollection.Select(tag => new RdStringPair(tag.Key, tag.Value)).ToList());

        templates.Add(projectTemplate);
        // The expander gets the component's lifetime, not sessionLifetime.
        expanders.Add(new DotNetProjectTemplateExpander(projectTemplate, ti, myLifetime, myUserNotifications));
      }

      return (templates, expanders);
    }

    private string ReplaceFrameworkWildcardsJustForTests
      (RdProjectTemplateSdk templateSdk, ITemplateParameter parameter)
    {
      // Substitution happens only when the SDK is Unknown and the parameter is named exactly
      // "Framework" (case-sensitive).
      if (!templateSdk.Equals(ProjectTemplatesHost.Unknown) || parameter.Name != "Framework")
      {
        // Apply to .Net Core/.Net Standard templates only
        return parameter.DefaultValue;
      }

      // For example, a default of "<NetStandardFramework>[v1.3-v2.0]" yields the mark
      // "<NetStandardFramework>" with min 1.3 and max 2.0.
      string framework = ExtractSpecialTargetFrameworkMark(parameter, out var min, out var max);

      // An unrecognized mark, or a default that doesn't match the pattern at all, is returned
      // unchanged.
      switch (framework)
      {
        case "<FullTargetFramework>":
          return GetKnownFrameworkVersionOrDefault(parameter, FrameworkIdentifier.NetFramework, min, max);
        case "<NetStandardFramework>":
          return GetKnownFrameworkVersionOrDefault(parameter, FrameworkIdentifier.NetStandart, min, max);
        case "<PCLTargetFramework>":
          return GetKnownFrameworkVersionOrDefault(parameter, FrameworkIdentifier.Portable, min, max);
        default:
          return parameter.DefaultValue;
      }
    }

    private static string ExtractSpecialTargetFrameworkMark([NotNull] ITemplateParameter frameworkParameter, out Version min, out Version max)
    {
      // Strips every "v" before parsing. A missing group gives an empty string, which fails to
      // parse, so the default is used.
      Version ParseVersion(Match m, string name, Version @default)
      {
        Version.TryParse(m.Groups[name].Value.Replace("v", string.Empty), out var ver);
        return ver ?? @default;
      }

      // Expects an angle-bracketed name with an optional bracketed range, either end of which may
      // be left out. When the text doesn't match, the Name group is empty.
      var regex = Regex.Match(frameworkParameter.DefaultValue,
        @"^(?<Name><[\w\d_]+>)(\[(?<min>[\w\d_.]+)?\-(?<max>[\w\d_.]+)?\])?$");

      min = ParseVersion(regex, "min", Version.Parse("0.0"));
      // An upper bound of int.MaxValue.0 leaves the range open when no max is given. For example,
      // "<FullTargetFramework>[-4.5]" gives min 0.0 and max 4.5.
      max = ParseVersion(regex, "max", Version.Parse($"{int.MaxValue}.0"));

      return regex.Groups["Name"].Value;
    }

    [CanBeNull]
    private string GetKnownFrameworkVersionOrDefault(ITemplateParameter parameter, FrameworkIdentifier frameworkIdentifier, Version min, Version max)
    {
      // Takes the first version the provider returns in range. With none, the parameter's own
      // default is kept, and that may be null.
      List<string> frameworkNames = myTargetFrameworkProvider
        .GetVersions(true, frameworkIdentifier, min, max)
        .Select(version => CreateFrameworkVersionName(frameworkIdentifier, version))
        .ToList();
      
      return frameworkNames.IsEmpty() ? parameter.DefaultValue : frameworkNames.First();
    }

    private static string CreateFrameworkVersionName(FrameworkIdentifier frameworkIdentifier, string version)
    {
      // Only .NET Standard names are rewritten: "v2.0" becomes "netstandard2.0". Other identifiers
      // return the version string unchanged.
      return frameworkIdentifier == FrameworkIdentifier.NetStandart
        ? ("netstandard" + version.RemoveStart("v"))
        : version;
    }

    private bool ShouldSkipTemplate(ITemplateInfo templateInfo)
    {
      // The OS tag is split on ';' or ','. Its entries must match RuntimePlatform.ToString()
      // exactly, so a tag such as "Windows;Linux" keeps the template only on those two platforms.
      var os = templateInfo.GetTagValue("OS");
      if (os != null && !os.IsEmpty())
      {
        var strings = os.Split(';', ',');
        if (!strings.Contains(PlatformUtil.RuntimePlatform.ToString()))
          return true; // this template is OS-specific and current OS is not of supported ones
      }

      // On macOS and Linux, templates classified wpf or winforms (case-insensitive) are hidden
      // unless their SDK is Unknown.
      if (PlatformUtil.RuntimePlatform == JetPlatform.MacOsX || PlatformUtil.RuntimePlatform == JetPlatform.Linux)
      {
        var set = new HashSet<string>(templateInfo.Classifications, StringComparer.OrdinalIgnoreCase);
        if (set.Contains("wpf") || set.Contains("winforms"))
        {
          var sdk = myTemplatesSdkCache.Get(templateInfo);
          if (!sdk.Equals(ProjectTemplatesHost.Unknown))
            return true; // We don't support WPF/WinForms under *nix .Net Core for now
        }
      }

      return false;
    }

    private ISolutionToolset GetSolutionToolset(Lifetime sessionLifetime, bool creatingSolution)
    {
      var currentSolution = mySolutionManager.CurrentSolution;
      // With no open solution, or while creating one, a standalone toolset tied to sessionLifetime
      // is built around the highest-version build tool discovered from an empty environment.
      if (creatingSolution || currentSolution == null)
      {
        var buildToolContainer = Shell.Instance.GetComponent<BuildToolContainer>();
        var defaultSolutionToolset = new DefaultSolutionToolset(sessionLifetime, null, Logger.GetLogger<DotNetTemplatesIntegration>());
        var buildTool = buildToolContainer.Discover(BuildToolEnvironment.EmptyEnvironment).TakeMax(x => x.Version, new Version2(0, 0));  // ignored version
        defaultSolutionToolset.UpdateBuildTool(buildTool, null, null);
        return defaultSolutionToolset;
      }
      // Otherwise the open solution's own toolset is used.
      return currentSolution.GetComponent<ISolutionToolset>();
    }

    public void Cleanup()
    {
      // Walks every static non-public field of ProcessorState and calls Clear on each non-null
      // value. Each field is handled separately under CatchSilent, so one failure doesn't stop the
      // rest, and a GC.Collect follows.
      var fields = typeof(ProcessorState).GetFields(BindingFlags.Static | BindingFlags.NonPublic);
      foreach (var fieldInfo in fields)
      {
        myLogger.CatchSilent(() =>
        {
          var value = fieldInfo.GetValue(null);
          if (value == null)
            return;
          value.InvokeDynamicMethodInfo("Clear", OnError.Ignore);
        });
      }
      GC.Collect();
    }

    [NotNull]
    public static EngineEnvironmentSettings CreateEngineEnvironmentSettings(params (Type, IIdentifiedComponent)[] components)
    {
      // The empty dictionary gives the host no default parameter values.
      var nothingProvider = new Dictionary<string, string>();
      var templateEngineComponents = new List<(Type Type, IIdentifiedComponent Instance)>();
      templateEngineComponents.AddRange(Microsoft.TemplateEngine.Orchestrator.RunnableProjects.Components.AllComponents);
      // The built-in package provider factories are dropped so that only the factories passed in
      // components supply template packages.
      templateEngineComponents.AddRange(Microsoft.TemplateEngine.Edge.Components.AllComponents.Where(x => x.Type != typeof(ITemplatePackageProviderFactory)));
      templateEngineComponents.AddRange(components);

      // The engine host is identified as "Rider", version "latest", and carries the assembled
      // component list.
      var engineHost = new DefaultTemplateEngineHost("Rider",
        "latest", nothingProvider, templateEngineComponents);

      return new EngineEnvironmentSettings(engineHost);
    }
  }
}
