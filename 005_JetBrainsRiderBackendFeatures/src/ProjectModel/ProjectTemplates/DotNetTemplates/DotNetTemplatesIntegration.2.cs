/*
 * Loads .NET project templates through the template engine and passes only the project templates
 * to a matcher, which builds the returned list. LoadTemplates either reuses the whole-list cache
 * or rebuilds it. To rebuild, it runs one package manager per SDK key over that key's paths and
 * registers the results in both the per-SDK cache and the whole-list cache.
 * CreateEngineEnvironmentSettings assembles the engine components each package manager runs with.
 * Cleanup clears static state that the engine's ProcessorState keeps between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections;
using JetBrains.Reflection;
using JetBrains.Util;
using JetBrains.Util.Extension;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Abstractions.TemplatePackage;
using Microsoft.TemplateEngine.Core.Util;
using Microsoft.TemplateEngine.Edge;
using Microsoft.TemplateEngine.Edge.Settings;
using Microsoft.TemplateEngine.Orchestrator.RunnableProjects;
using RdProjectTemplateSdk = JetBrains.Rider.Model.RdProjectTemplateSdk;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class DotNetTemplatesIntegration
  {
    private readonly ILogger myLogger;
    private readonly DotNetTemplatesMatcher myTemplatesMatcher;
    private readonly DotNetTemplatesCache myTemplatesCache;
    private readonly DotNetTemplatesSdkCache myTemplatesSdkCache;

    public DotNetTemplatesIntegration(ILogger logger, DotNetTemplatesMatcher templatesMatcher,
      DotNetTemplatesCache templatesCache, DotNetTemplatesSdkCache templatesSdkCache)
    {
      myLogger = logger;
      myTemplatesMatcher = templatesMatcher;
      myTemplatesCache = templatesCache;
      myTemplatesSdkCache = templatesSdkCache;
    }

    [NotNull]
    public TemplatesList LoadTemplates(
      [NotNull] OneToSetMap<RdProjectTemplateSdk, FileSystemPath> sources, bool creatingSolution, bool useCachedTemplates)
    {
      // The cache is used only when the caller asks for it and it already holds a list; otherwise
      // every source is scanned again.
      if (useCachedTemplates && myTemplatesCache.TryGetValue(out var templateInfos))
      {
        return GetTemplateList(templateInfos);
      }
      
      var templateInfosList = new List<ITemplateInfo>();

      foreach (var (key, value) in sources)
      {
        // Each SDK key gets its own package manager, disposed at the end of the iteration, whose
        // provider factory sees only that key's set of paths.
        using var packageManager = new TemplatePackageManager(
          CreateEngineEnvironmentSettings(
            (typeof(ITemplatePackageProviderFactory), new RiderTemplatePackageProviderFactory(value))));
        // The wait is capped at 30 seconds; if the rebuild is still running, the timeout result is
        // ignored and templates are read anyway.
        packageManager.RebuildTemplateCacheAsync(CancellationToken.None).Wait(TimeSpan.FromSeconds(30));
        var sourceTemplateInfos = packageManager.GetTemplatesAsync(CancellationToken.None).Result;
        templateInfosList.AddRange(sourceTemplateInfos);
        // Records which templates came from this SDK key, separately from the combined list.
        myTemplatesSdkCache.Register(key, sourceTemplateInfos);
      }

      // This combined list is what later calls that ask for the cache get back.
      myTemplatesCache.Register(templateInfosList);
      return GetTemplateList(templateInfosList);
    }

    [NotNull]
    private TemplatesList GetTemplateList([NotNull] List<ITemplateInfo> templateInfos)
    {
      var projectTemplates = templateInfos.Where(x => x.IsProjectTemplate()).ToList();

      return myTemplatesMatcher.Match(projectTemplates);
    }

    public void Cleanup()
    {
      var processorStateClass = typeof(ProcessorState);
      // Reads the private static fields of ProcessorState by reflection. Each non-null one has
      // Clear invoked if it has one, and failures are caught per field so one field cannot stop
      // the rest.
      var cacheStoredAsStaticMembers = processorStateClass.GetFields(BindingFlags.Static | BindingFlags.NonPublic);
      foreach (var fieldInfo in cacheStoredAsStaticMembers)
        myLogger.CatchSilent(() =>
        {
          var field = fieldInfo.GetValue(null);
          if (field == null) return;
          field.InvokeDynamicMethodInfo("Clear", OnError.Ignore);
        });

      GC.Collect();
    }

    [NotNull]
    public static EngineEnvironmentSettings CreateEngineEnvironmentSettings(
      params (Type Type, IIdentifiedComponent Instance)[]
        components)
    {
      var prefs = new Dictionary<string, string>();
      
      var additionalComponentsToAdd = new List<(Type, IIdentifiedComponent)>();
      additionalComponentsToAdd.AddRange(global::Microsoft.TemplateEngine.Orchestrator.RunnableProjects.Components.AllComponents);
      // The engine's own package provider factories are dropped, so only factories supplied
      // through the parameter locate template packages.
      additionalComponentsToAdd.AddRange(global::Microsoft.TemplateEngine.Edge.Components.AllComponents.Where(x => x.Item1 != typeof(ITemplatePackageProviderFactory)));
      additionalComponentsToAdd.AddRange(components);
      
      var environmentSettings = new EngineEnvironmentSettings(
        new DefaultTemplateEngineHost(
          "Rider",
          "latest",
          prefs,
          additionalComponentsToAdd));
      return environmentSettings;
    }
  }
}
