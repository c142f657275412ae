// Stand-in for the vendor platform's host of a project's properties in the IDE: when the IDE opens
// the properties of a project (by its id in the project view), it reads the project's MSBuild
// properties (those its file writes and the common ones, as MSBuild evaluates them), and publishes a
// session with the General tab (the output type, target framework and general items of the providers that apply,
// and the language section of the language's provider), the tabs of the MSBuild tab providers that apply, the
// inspections' tab of the language's level, those of the configuration tab providers that give sections for the
// project, and the tabs of the project file's XML. When the IDE applies the session, each changed item is written:
// a settings item through its handler, an MSBuild item's properties into the
// project file's first property group (a null value removes the property), an XML item's values into
// its paths; then the project is read anew.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.IisConfiguration;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.DotSettings;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Extensions;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties
{
  [SolutionComponent]
  public class EditProjectPropertiesHost
  {
    private static readonly string[] ourCommonProperties = { "OutputType", "AssemblyName", "RootNamespace", "TargetFramework", "TargetFrameworks" };

    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly ProjectModelViewHost myViewHost;
    private readonly IEnumerable<IMsBuildPropertiesTabProvider> myTabProviders;
    private readonly IEnumerable<DefaultOutputTypeListProvider> myOutputTypeProviders;
    private readonly IEnumerable<DefaultTargetFrameworkListProvider> myTargetFrameworkProviders;
    private readonly IEnumerable<GeneralApplicationItemsProvider> myGeneralProviders;
    private readonly IEnumerable<XDocumentTabProviderBase> myXmlProviders;
    private readonly IEnumerable<ILanguageSpecificItemsProvider> myLanguageProviders;
    private readonly IEnumerable<IMsBuildConfigurationTabProvider> myConfigurationTabProviders;
    private readonly ILogger myLogger;
    private int myLastSessionId;

    public EditProjectPropertiesHost(Lifetime lifetime, ISolution solution, ProjectModelViewHost viewHost, IEnumerable<IMsBuildPropertiesTabProvider> tabProviders,
      IEnumerable<DefaultOutputTypeListProvider> outputTypeProviders, IEnumerable<GeneralApplicationItemsProvider> generalProviders,
      IEnumerable<XDocumentTabProviderBase> xmlProviders, ILogger logger, IEnumerable<DefaultTargetFrameworkListProvider> targetFrameworkProviders,
      IEnumerable<ILanguageSpecificItemsProvider> languageProviders,
      IEnumerable<IMsBuildConfigurationTabProvider> configurationTabProviders)
    {
      myLanguageProviders = languageProviders;
      myLifetime = lifetime;
      mySolution = solution;
      myViewHost = viewHost;
      myTabProviders = tabProviders;
      myOutputTypeProviders = outputTypeProviders;
      myTargetFrameworkProviders = targetFrameworkProviders;
      myGeneralProviders = generalProviders;
      myXmlProviders = xmlProviders;
      myConfigurationTabProviders = configurationTabProviders;
      myLogger = logger;
      var model = solution.GetProtocolSolution().GetEditProjectPropertiesModel();
      model.Open.Set(projectId =>
      {
        var project = myViewHost.GetItemOrThrow<IProject>(projectId);
        var id = ++myLastSessionId;
        model.Sessions[id] = CreateSession(projectId, project);
        return id;
      });
    }

    private Dictionary<string, RdCalculateProperty> ReadProperties(IProject project)
    {
      var document = XDocument.Load(project.ProjectFileLocation.FileAccessPath);
      var written = document.Root!.Elements().Where(e => e.Name.LocalName == "PropertyGroup").SelectMany(g => g.Elements())
        .GroupBy(e => e.Name.LocalName, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.Last().Value, StringComparer.OrdinalIgnoreCase);
      var evaluation = MsBuildEvaluation.Evaluate(project.ProjectFileLocation.ToNativeFileSystemPath(), written.Keys.Concat(ourCommonProperties),
        Array.Empty<string>(), new Dictionary<string, string>());
      return evaluation.Properties.ToDictionary(p => p.Key, p => new RdCalculateProperty(p.Key,
        new RdPropertyValue(written.GetValueOrDefault(p.Key), p.Value, !written.ContainsKey(p.Key))), StringComparer.OrdinalIgnoreCase);
    }

    private RdEditProjectPropertiesSession CreateSession(int projectId, IProject project)
    {
      var session = new RdEditProjectPropertiesSession(projectId);
      var properties = ReadProperties(project);
      var preserver = new MsBuildPreserver();
      var msBuildItems = new List<RdEditPropertyItem>();

      var general = EditPropertyItemBuilder.Section("Application");
      var outputType = myOutputTypeProviders.Where(p => p.GetType() != typeof(DefaultOutputTypeListProvider) && p.IsApplicable(project))
        .DefaultIfEmpty(new DefaultOutputTypeListProvider()).First();
      outputType.Add(myLifetime, general, project, properties, preserver);
      foreach (var provider in myTargetFrameworkProviders.Where(p => p.IsApplicable(project)))
        provider.Add(myLifetime, general, project, properties, preserver);
      foreach (var provider in myGeneralProviders.Where(p => p.IsApplicable(project)).DefaultIfEmpty(new GeneralApplicationItemsProvider()))
        provider.Add(myLifetime, general, project, properties, preserver);
      var generalSections = new List<RdEditPropertySection> { general };
      var languageProviders = myLanguageProviders.Where(p => p.IsApplicable(project)).ToList();
      foreach (var provider in languageProviders)
      {
        var language = EditPropertyItemBuilder.Section("Language");
        provider.AddItems(language, project, properties);
        generalSections.Add(language);
      }
      var tabs = new List<RdEditProjectPropertyTab> { Tab("General", generalSections) };
      foreach (var provider in myTabProviders.Where(p => p.IsApplicable(project)).OrderBy(p => p.Order))
        tabs.Add(Tab(provider.TabTitle, provider.CreateSections(myLifetime, project, properties, preserver).ToList()));
      var dotSettingsPreserver = new DotSettingsPreserver();
      if (languageProviders.Count > 0)
      {
        var inspections = EditPropertyItemBuilder.Section("Inspections");
        foreach (var provider in languageProviders) inspections.Items.Add(provider.CreateLanguageLevelComboboxForInspectionTab(project, dotSettingsPreserver));
        tabs.Add(Tab("Inspections", new List<RdEditPropertySection> { inspections }));
      }
      foreach (var provider in myConfigurationTabProviders.OrderBy(p => p.Order))
        if (provider.CreateSections(myLifetime, project, properties, preserver) is { Count: > 0 } sections)
          tabs.Add(Tab(provider.GetTabTitle(project), sections.ToList()));
      msBuildItems.AddRange(tabs.SelectMany(Items));
      session.TabGroups.Add(new RdEditProjectPropertyTabGroup("Properties", tabs));

      var xmlItems = new Dictionary<RdEditPropertyItem, XDocumentTabProviderBase>();
      var document = XDocument.Load(project.ProjectFileLocation.FileAccessPath);
      foreach (var provider in myXmlProviders.OrderBy(p => p.Order))
      foreach (var group in provider.GetTabs(project, document))
      {
        var model = group.Model;
        foreach (var item in model.Tabs.SelectMany(Items)) xmlItems[item] = provider;
        session.TabGroups.Add(model);
      }

      var initial = msBuildItems.Concat(xmlItems.Keys).ToDictionary(item => item, EditPropertyItemReader.GetNewPropertyValue);
      session.Apply.Set(_ =>
      {
        var changed = initial.Where(e => EditPropertyItemReader.GetNewPropertyValue(e.Key) != e.Value).Select(e => e.Key).ToList();
        var mark = project.GetProjectMark();
        var file = project.ProjectFileLocation.FileAccessPath;
        var edited = XDocument.Load(file, LoadOptions.PreserveWhitespace);
        foreach (var item in changed)
        {
          if (dotSettingsPreserver.TryApply(item)) continue;
          if (xmlItems.TryGetValue(item, out var provider))
            foreach (var value in provider.GetValues(item, project)) XDocumentUtils.SetValue(edited, value.First, value.Second);
          else
            foreach (var (name, value) in preserver.GetChanges(item, msBuildItems)) SetProperty(edited, name, value);
        }
        edited.Save(file);
        myLogger.Info($"Wrote {changed.Count} changed properties of {project.Name}");
        mySolution.ProjectsHostContainer().GetComponent<ISolutionHost>().ReloadProjectAsync(mark);
        return true;
      });
      return session;
    }

    private static RdEditProjectPropertyTab Tab(string title, List<RdEditPropertySection> sections)
    {
      var tab = new RdEditProjectPropertyTab(title);
      tab.Content.Value = new RdEditProjectPropertySectionsContent(sections);
      return tab;
    }

    private static IEnumerable<RdEditPropertyItem> Items(RdEditProjectPropertyTab tab) =>
      tab.Content.Value?.Sections.SelectMany(section => section.Items) ?? Enumerable.Empty<RdEditPropertyItem>();

    /// <summary>Writes the property into the first property group without a condition (a null value removes it).</summary>
    private static void SetProperty(XDocument document, string name, string value)
    {
      var root = document.Root!;
      var ns = root.Name.Namespace;
      var existing = root.Elements(ns + "PropertyGroup").SelectMany(g => g.Elements(ns + name)).ToList();
      if (value == null)
      {
        existing.ForEach(e => e.Remove());
        return;
      }
      if (existing.Count > 0)
      {
        existing.Last().Value = value;
        return;
      }
      var group = root.Elements(ns + "PropertyGroup").FirstOrDefault(g => g.Attribute("Condition") == null);
      if (group == null) root.AddFirst(group = new XElement(ns + "PropertyGroup"));
      group.Add(new XElement(ns + name, value));
    }
  }
}
