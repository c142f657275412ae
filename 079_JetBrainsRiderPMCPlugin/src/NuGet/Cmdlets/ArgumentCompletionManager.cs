/*
 * Produces tab-completion candidates for package-manager console cmdlet arguments: package
 * sources, installed package ids and versions, project names, remote package ids and versions, and
 * selectable source and project items. Each public method gathers raw items from an injected
 * provider and passes them to GenerateCompletionResults with selectors for the inserted text, the
 * list text and the tooltip. That helper drops empty and duplicate texts, filters by the typed
 * prefix case-insensitively, caps the output at 50 entries and single-quotes texts that contain
 * spaces, tabs or single quotes. The installed-package methods narrow to one project when the
 * named project resolves, and otherwise query every project in the solution.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Util;
using NuGet.Packaging;
using NuGet.ProjectManagement;
using NuGet.Versioning;
using System.Text.Json;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;

[SolutionComponent(Instantiation.DemandAnySolutionComponent)]
public class ArgumentCompletionManager
{
  private readonly NuGetConfigManager _nuGetConfigManager;
  private readonly PMCNuGetSolutionManager _nuGetSolutionManager;
  private readonly InstalledPackageProvider _installedPackageProvider;
  private readonly NuGetResourceFacade _nuGetResourceFacade;
  private readonly RemotePackageProvider   _remotePackageProvider;
  private readonly SelectionItemRepository _selectionItemRepository;
  /// <summary>
  /// Upper bound on results per completion request; it is applied after prefix filtering, so
  /// matches past the fiftieth are dropped.
  /// </summary>
  private const    int                     CompletionItemsLimit = 50;

  public ArgumentCompletionManager(NuGetConfigManager nuGetConfigManager,
                                   PMCNuGetSolutionManager nuGetSolutionManager,
                                   InstalledPackageProvider installedPackageProvider,
                                   NuGetResourceFacade nuGetResourceFacade,
                                   RemotePackageProvider remotePackageProvider,
                                   SelectionItemRepository selectionItemRepository)
  {
    _nuGetConfigManager       = nuGetConfigManager;
    _nuGetSolutionManager     = nuGetSolutionManager;
    _installedPackageProvider = installedPackageProvider;
    _nuGetResourceFacade      = nuGetResourceFacade;
    _remotePackageProvider    = remotePackageProvider;
    _selectionItemRepository  = selectionItemRepository;
  }

  public List<RdCompletionResult> CompletePackageSource(CompletionArguments arguments)
  {
    // Every feed from the effective NuGet config is offered, enabled or disabled; the tooltip
    // shows its URL and its enabled state.
    return GenerateCompletionResults(
      _nuGetConfigManager.EffectiveConfig.Value.Valid.AllFeeds,
      f => f.Name,
      f => f.Name,
      f => $"{f.Url} [{(f.IsEnabled ? "Enabled" : "Disabled")}]",
      arguments.Prefix
    );
  }

  public async Task<List<RdCompletionResult>> CompleteInstalledPackageIdAsync(Lifetime lifetime, InstalledPackageIdCompletionArguments arguments)
  {
    var projects = new List<NuGetProject>();

    // An unknown project name leaves the list empty, which falls through to the whole-solution
    // query below instead of returning no results.
    if (arguments.ProjectName != null)
    {
      var nuGetProject = await _nuGetSolutionManager.GetNuGetProjectAsync(arguments.ProjectName);
      if (nuGetProject is not null)
      {
        projects.Add(nuGetProject);
      }
    }

    if (CollectionUtil.IsEmpty(projects))
    {
      projects.AddRange(await _nuGetSolutionManager.GetNuGetProjectsAsync());
    }

    // Flattens the per-project map into one entry per package and project; since the helper
    // dedupes by id, a package installed in several projects appears once, and its tooltip names
    // the first project enumerated.
    return GenerateCompletionResults(
      (await _installedPackageProvider.GetInstalledPackagesAsync(
        projects,
        string.Empty,
        0,
        null,
        lifetime)).SelectMany(pair => pair.Value.Select(p => new
      {
        Project = pair.Key,
        p.PackageIdentity.Id,
        p.PackageIdentity.Version
      })),
      i => i.Id,
      i => $"{i.Id} {i.Version}",
      i => _nuGetSolutionManager.GetNuGetProjectSafeName(i.Project),
      arguments.Prefix
    );
  }

  public async Task<List<RdCompletionResult>> CompleteInstalledPackageVersionAsync(Lifetime lifetime, InstalledPackageVersionCompletionArguments arguments)
  {
    var projects = new List<NuGetProject>();

    if (arguments.ProjectName != null)
    {
      var nuGetProject = await _nuGetSolutionManager.GetNuGetProjectAsync(arguments.ProjectName);
      if (nuGetProject is not null)
      {
        projects.Add(nuGetProject);
      }
    }

    if (CollectionUtil.IsEmpty(projects))
    {
      projects.AddRange(await _nuGetSolutionManager.GetNuGetProjectsAsync());
    }

    var installedPackages = new List<PackageReference>();

    // Looks the id up in each project separately; projects without that package add nothing.
    foreach (var project in projects)
    {
      var installedPackage = await _installedPackageProvider.GetInstalledPackageAsync(project, arguments.Id, lifetime);
      if (installedPackage is not null)
      {
        installedPackages.Add(installedPackage);
      }
    }

    // Normalized strings make equal versions compare equal as text, e.g. 1.0 becomes 1.0.0, so the
    // helper's dedupe collapses the same version found in several projects.
    return GenerateCompletionResults(
      installedPackages.Select(r => r.PackageIdentity.Version.ToNormalizedString()),
      v => v,
      arguments.Prefix
    );
  }

  public async Task<List<RdCompletionResult>> CompleteProjectNameAsync(Lifetime lifetime, CompletionArguments arguments)
  {
    // Completes on the safe project name, while the tooltip shows the full name.
    return GenerateCompletionResults(
      (await _nuGetSolutionManager.GetNuGetProjectsAsync()).Select(p => new
      {
        Names = _nuGetSolutionManager.GetProjectNames(p),
        SafeName = _nuGetSolutionManager.GetNuGetProjectSafeName(p),
      }),
      p => p.SafeName,
      p => p.SafeName,
      p => p.Names.FullName,
      arguments.Prefix
    );
  }

  public Task<List<RdCompletionResult>> CompleteRemotePackageIdAsync(
    Lifetime lifetime,
    RemotePackageIdCompletionArguments arguments)
  {
    return CompleteRemotePackageIdAsync(
      lifetime,
      arguments.Prefix,
      _nuGetConfigManager.EffectiveConfig.Value.Valid.EnabledFeeds,
      arguments.IncludePrerelease
    );
  }

  public async Task<List<RdCompletionResult>> CompleteRemotePackageIdAsync(
    Lifetime lifetime,
    string prefix,
    NuGetFeed[] feeds,
    bool includePrerelease)
  {
    // The prefix goes only to the remote provider and null is passed here, so the helper does no
    // prefix filtering on these ids; only empty removal, dedupe, quoting and the 50 cap apply.
    return GenerateCompletionResults(
      await _remotePackageProvider.CompletePackageIdAsync(feeds, prefix, includePrerelease, lifetime),
      p => p,
      null
    );
  }

  public Task<List<RdCompletionResult>> CompleteRemotePackageVersionAsync(Lifetime lifetime, RemotePackageVersionCompletionArguments arguments)
  {
    return CompleteRemotePackageVersionAsync(
      lifetime,
      arguments.Prefix,
      arguments.Id,
      _nuGetConfigManager.EffectiveConfig.Value.Valid.EnabledFeeds,
      arguments.IncludePrerelease
    );
  }

  public async Task<List<RdCompletionResult>> CompleteRemotePackageVersionAsync(
    Lifetime lifetime,
    string? prefix,
    string  id,
    NuGetFeed[] feeds,
    bool includePrerelease
  )
  {
    // Versions are deduplicated and sorted newest first before the cap, so the 50 newest matches
    // survive; the prefix is then checked again against the normalized text.
    return GenerateCompletionResults(
      (await _nuGetResourceFacade.VersionStartsWithAsync(feeds, id, prefix, includePrerelease, lifetime))
      .Distinct()
      .OrderByDescending(v => v)
      .Select(v => v.ToNormalizedString()),
      v => v,
      prefix
    );
  }

  public List<RdCompletionResult> CompleteSelectableSourceItems(CompletionArguments arguments)
  {
    // Offers the names from the repository's current list of available source items.
    return GenerateCompletionResults(_selectionItemRepository.AvailableSourceItems.Value,
                                     s => s.Name,
                                     arguments.Prefix);
  }

  public List<RdCompletionResult> CompleteSelectableProjectItems(CompletionArguments arguments)
  {
    return GenerateCompletionResults(_selectionItemRepository.AvailableProjectItems.Value,
                                     s => s.Name,
                                     arguments.Prefix);
  }

  /// <summary>
  /// Single-selector overload: the same text serves as completion, display text and tooltip.
  /// </summary>
  private static List<RdCompletionResult> GenerateCompletionResults<T>(
    IEnumerable<T> items,
    Func<T, string> completionTextSelector,
    string? prefix = null) =>
    GenerateCompletionResults(items, completionTextSelector, completionTextSelector, completionTextSelector, prefix);

  /// <summary>
  /// Any of these characters forces the completion text into single quotes, so PowerShell reads it
  /// as one argument.
  /// </summary>
  private static readonly char[] CharsToQuote = [' ', '\t', '\''];

  private static List<RdCompletionResult> GenerateCompletionResults<T>(
    IEnumerable<T> items,
    Func<T, string> completionTextSelector,
    Func<T, string> itemTextSelector,
    Func<T, string> tooltipSelector,
    string? prefix = null)
  {
    // All three selectors run for each item before filtering; DistinctBy keeps the first item for
    // each completion text and compares the texts case-sensitively.
    var completionResults = items
                            .Select(i => new
                            {
                              CompletionText = completionTextSelector(i),
                              ItemText = itemTextSelector(i),
                              ToolTip = tooltipSelector(i),
                            })
                            .Where(i => !string.IsNullOrEmpty(i.CompletionText))
                            .DistinctBy(i => i.CompletionText);

    if (prefix != null)
    {
      // Case-insensitive, so prefix "newt" matches "Newtonsoft.Json".
      completionResults = completionResults.Where(i => i.CompletionText.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
    }

    string NormalizeCompletionText (string completionText)
    {
      // PowerShell single-quote escaping doubles embedded quotes: My Feed becomes 'My Feed' and
      // it's becomes 'it''s'.
      if (completionText.AsSpan().IndexOfAny(CharsToQuote) >= 0)
      {
        return '\'' + completionText.Replace("'", "''") + '\'';
      }

      return completionText;
    }

    // Take runs before quoting, so the limit counts items; only the completion text is quoted, and
    // the display text and tooltip stay raw.
    return completionResults
           .Take(CompletionItemsLimit)
           .Select(i => new RdCompletionResult(
                     NormalizeCompletionText(i.CompletionText),
                     i.ItemText,
                     i.ToolTip))
           .ToList();
  }
}
