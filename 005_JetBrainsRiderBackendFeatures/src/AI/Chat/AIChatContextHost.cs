/*
 * Registers asynchronous handlers on the current solution's AI chat model that build chat context:
 * target frameworks, languages and technologies, Unity details, and XAML mobile platform details.
 * Each handler takes a read lock and usually finds the current source file through the data
 * context for the request's lifetime. From that file it reaches the project or module, and it
 * falls back to empty or null results when none is found. The injected zone checker and language
 * providers are kept in fields for the helper methods called by the language handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.DataContext;
using JetBrains.Application.Environment;
using JetBrains.Application.Parts;
using JetBrains.IDE.UsageStatistics;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.AI.Context;
using JetBrains.MelbeTra.Feature.Services.AI.CSharp.Context;
using JetBrains.MelbeTra.Feature.Services.ChatContexts;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Unity;
using JetBrains.MelbeTra.Feature.Services.Xaml.AI.Context;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.AI.Chat
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class AIChatContextHost
  {
    /// <summary>
    /// Read by GetPreferableLanguage to see which product zones the user has checked.
    /// </summary>
    private readonly ZoneUserPreferenceChecker myChecker;
    /// <summary>
    /// Asked by GetProjectLanguages for a language or technology name for the current module.
    /// </summary>
    private readonly IEnumerable<ILanguageOrTechnologyChatContextProvider> myProviders;
    
    /// <summary>
    /// Compared against checkable zone names to decide whether C# is offered.
    /// </summary>
    private const string MelbeTraTechnicalName = "MelbeTra";

    private const string MelbeTraCppTechnicalName = "MelbeTra C++";

    public AIChatContextHost(
      ISolution solution,
      SolutionModel solutionModel,
      ProjectModelContextProvider projectModelContextProvider,
      IChatDataContextProvider chatDataContextProvider,
      ZoneUserPreferenceChecker checker,
      IEnumerable<ILanguageOrTechnologyChatContextProvider> providers)
    {
      // The fields must be set before the handlers below run, because the language handler calls
      // helpers that read them.
      myChecker = checker;
      myProviders = providers;
      var aiChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();
      aiChatModel.TargetFrameworks.SetAsync((lt, _) =>
      {
        // The read lock is held for the whole computation so project and PSI data stay consistent
        // while they are read.
        using (ReadLockCookie.Create())
        {
          var dataContext = chatDataContextProvider.GetDataContext(lt);
          var project = dataContext.GetData(PsiDataConstants.SOURCE_FILE)?.GetProject();
          // With no source file or project, the project list is empty but the solution-wide
          // frameworks are still computed.
          var projectTargetFrameworks = project == null
            ? []
            : projectModelContextProvider.GetProjectTargetFrameworks(project).Select(x => x.UniqueString).ToList();
          // Each target framework is reported by its UniqueString.
          var solutionTargetFrameworks = projectModelContextProvider.GetSolutionTargetFrameworks(solution)
            .Select(x => x.UniqueString).ToList();
          return Task.FromResult(new TargetFrameworksResult(projectTargetFrameworks, solutionTargetFrameworks));
        }
      });
      aiChatModel.LanguageAndTechContext.SetAsync((lt, _) =>
      {
        using (ReadLockCookie.Create())
        {
          var dataContext = chatDataContextProvider.GetDataContext(lt);
          var languages = GetPreferableLanguage();
          var currentModule = dataContext.GetData(PsiDataConstants.SOURCE_FILE)?.PsiModule;
          var techs = GetSolutionTechs(solution, dataContext);
          // Without a module, the preferred languages and technologies are still returned and only
          // the project languages are left empty.
          if (currentModule is null)
          {
            return Task.FromResult(new LanguageContextResult(languages, [], techs));
          }
          var languageTechs = GetProjectLanguages(currentModule);
          return Task.FromResult(new LanguageContextResult(languages, languageTechs, techs));
        }
      });
      aiChatModel.UnityContext.SetAsync((lt, _) =>
      {
        using (ReadLockCookie.Create())
        {
          // Returns null when no Unity solution component is available, which yields no version
          // and no packages.
          var unitySolutionInformation = solution.TryGetComponent<IUnitySolutionInformation>();
          if (unitySolutionInformation == null)
          {
            return Task.FromResult(new UnityContextResult(null, []));
          }
          if (!unitySolutionInformation.IsUnitySolution())
          {
            return Task.FromResult(new UnityContextResult(null, []));
          }
          var unityVersion = unitySolutionInformation.GetUnityVersion();
          // ToHashSet drops duplicate package entries before the list is returned.
          var packages = unitySolutionInformation.GetPackages().ToHashSet();
          return Task.FromResult(new UnityContextResult(unityVersion, packages.ToList()));
        }
      });
      aiChatModel.XamlContext.SetAsync((lt, _) =>
      {
        using (ReadLockCookie.Create())
        {
          var dataContext = chatDataContextProvider.GetDataContext(lt);
          var currentFile = dataContext.GetData(PsiDataConstants.SOURCE_FILE);
          var currentProject = currentFile?.GetProject();
          // Without a current project, the result has no platforms and null language and platform.
          if (currentProject == null)
            return Task.FromResult(new XamlContextResult([], null, null));
          var platforms = new List<string>();
          // Platforms is a List, so two projects of the same mobile type add that type twice.
          foreach (var project in solution.GetAllProjects())
          {
            var mobileProjectType = XamlChatContextPartProvider.GetMobileProjectType(project);
            if (mobileProjectType != null)
              platforms.Add(mobileProjectType);
          }
          // May be null when the current project is not a mobile project.
          var targetLanguage = XamlChatContextPartProvider.GetMobileProjectType(currentProject);
          // A null platform becomes an empty string here, unlike the null returned by the early
          // exit above.
          var targetPlatform = XamlChatContextPartProvider.GetMobilePlatformType(currentFile.PsiModule.TargetFrameworkId) ?? string.Empty;
          return Task.FromResult(new XamlContextResult(platforms, targetLanguage, targetPlatform));
        }
      });
    }

    private List<string> GetSolutionTechs(ISolution solution, IDataContext dataContext)
    {
      // A null solution yields an empty list before any component lookup.
      if (solution == null)
      {
        return [];
      }

      var techs = new HashSet<string>();
      var projectTechnologyProviders = solution.GetComponents<IProjectTechnologyProvider>().ToList();
      var solutionTechnologyProviders = solution.GetComponents<ISolutionTechnologyProvider>().ToList();
      var project = dataContext.GetData(PsiDataConstants.SOURCE_FILE)?.GetProject();
      // Files outside a real project, including those in Miscellaneous Files, return no
      // technologies at all, not even solution-level ones.
      if (project == null || project.Name == "Miscellaneous Files")
      {
        return techs.ToList();
      }

      // The HashSet merges names reported by several providers, so each name appears once.
      techs.AddRange(projectTechnologyProviders.SelectMany(t => t.GetProjectTechnology(project)));
      techs.AddRange(solutionTechnologyProviders.SelectMany(t => t.GetSolutionTechnology(solution)));
      return techs.ToList();
    }

    private List<string> GetPreferableLanguage()
    {
      var languages = new List<string>();

      // True only when the completion zone marker is among the zones activated from empty required
      // and excluded sets.
      var languageZone = myChecker.Zones.ActivatorZones(new JetHashSet<ZonePart>(), new JetHashSet<ZonePart>()).Any(zone => zone == CompletionZoneMarker.Instance);
      var melbeTra = myChecker.CheckableZones.Any(zone => zone.Name == MelbeTraTechnicalName && zone.Checked.Value);
      var melbeTraCpp = myChecker.CheckableZones.Any(zone => zone.Name == MelbeTraCppTechnicalName && zone.Checked.Value);

      // Each language needs both the completion zone and its own checked zone; with both zones
      // checked the result is ["C#", "C++"].
      if (languageZone && melbeTra)
      {
        languages.Add("C#");
      }

      if (languageZone && melbeTraCpp)
      {
        languages.Add("C++");
      }

      return languages;
    }

    /// <summary>
    /// Collects each distinct non-null name returned by the providers; providers that return null
    /// are skipped.
    /// </summary>
    private List<string> GetProjectLanguages([NotNull] IPsiModule module)
    {
      var languages = new HashSet<string>();
      foreach (var provider in myProviders)
      {
        var language = provider.GetLanguageOrTechnologyPresentation(module);
        if (language != null)
          languages.Add(language);
      }
      return languages.ToList();
    }
  }
}
