/*
 * Works out what a package manager console command should act on: its package feeds and its NuGet
 * project. Each comes either from explicit user input or, when that input is empty, from the item
 * currently selected through an ISelectedItemProvider. A source string is first turned into a
 * SourceValidationResult by ValidateSourceAsync, then mapped to feeds by GetNuGetFeedsAsync, and
 * those feeds have their credentials invalidated before they are returned. Projects are looked up
 * through the PMC solution manager, while CheckSolutionState guards commands that need an open and
 * loaded solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Xml.Schema;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Listeners;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Rider.PMC.Plugin.Util;
using JetBrains.Rider.PMC.Plugin.Util.PowerShell;
using JetBrains.Rider.PMC.Plugin.Util.PowerShell.Cmdlets;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.ProjectManagement;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Configs;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets
{
  [SolutionComponent]
  public class NuGetCmdletService
  {
    private readonly NuGetFeedManager _nuGetFeedManager;
    private readonly NuGetConfigManager _nuGetConfigManager;
    private readonly PMCNuGetSolutionManager _pmcNuGetSolutionManager;
    private readonly SolutionListener _solutionListener;

    public NuGetCmdletService(NuGetFeedManager nuGetFeedManager, ISolution solution, NuGetConfigManager nuGetConfigManager,
      PMCNuGetSolutionManager nuGetSolutionManager, SolutionListener solutionListener)
    {
      _nuGetFeedManager = nuGetFeedManager;
      _nuGetConfigManager = nuGetConfigManager;
      _pmcNuGetSolutionManager = nuGetSolutionManager;
      _solutionListener = solutionListener;
    }

    /// <summary>
    /// Gets the selected NuGet feeds.
    /// </summary>
    /// <param name="inputSource">The input source (string form).</param>
    /// <param name="selectedItemProvider">The selected item provider.</param>
    /// <param name="cmdletOperations">The cmdlet operations.</param>
    /// <param name="lifetime">The lifetime token.</param>
    /// <returns>The array of selected and validated NuGet feed objects.</returns>
    /// <exception cref="SelectedPackageSourceException">Thrown when the package source fails validation.</exception>
    /// <exception cref="TaskCanceledException">Thrown when the client side task is canceled.</exception>
    public async Task<NuGetFeed[]> GetSelectedNuGetFeedsAndInvalidateCredentialsAsync([CanBeNull] string inputSource,
      [NotNull] ISelectedItemProvider selectedItemProvider, [NotNull] ICmdletOperations cmdletOperations, Lifetime lifetime)
    {
      // Validation comes first, so a bad source makes ThrowIfInvalid throw before any feed lookup.
      // An empty input gives SourceValidationResult.None, and the Source it carries leads
      // GetNuGetFeedsAsync to fall back to the selected source.
      var validationResult = await ValidateSourceAsync(inputSource, cmdletOperations, lifetime);
      SourceValidationResult.ThrowIfInvalid(validationResult);
      var result = (await GetNuGetFeedsAsync(validationResult.Source, cmdletOperations, selectedItemProvider, lifetime)).ToArray();

      // Feeds built on the spot from a raw path or URL are included here, so every feed in the
      // returned array has been passed through the feed manager's invalidation.
      InvalidateFeedCredentials(result);

      return result;
    }

    /// <summary>
    /// Gets the selected NuGet project.
    /// </summary>
    /// <param name="inputProject">The input project name (string form).</param>
    /// <param name="cmdletOperations">The cmdlet operations.</param>
    /// <param name="selectedItemProvider">The selected item provider.</param>
    /// <param name="lifetime">The lifetime token.</param>
    /// <returns>The selected and validated NuGet project.</returns>
    /// <exception cref="SelectedProjectException">Thrown when the selected project is null or invalid.</exception>
    /// <exception cref="TaskCanceledException">Thrown when the client side task is canceled.</exception>
    public async Task<NuGetProject> GetSelectedProjectAsync([CanBeNull] string inputProject,
      [NotNull] ICmdletOperations cmdletOperations, [NotNull] ISelectedItemProvider selectedItemProvider, Lifetime lifetime)
    {
      NuGetProject project;
      // A null or empty name means the current selection is used. Selection failures raise
      // SelectedProjectException, while an unknown explicit name below raises ProjectException.
      if (string.IsNullOrEmpty(inputProject))
      {
        var selectedItem = await selectedItemProvider.GetSelectedProjectItemAsync(cmdletOperations, lifetime);
        if (selectedItem == null)
        {
          throw new SelectedProjectException("No project selected.");
        }

        // The selected item's Id is used as the lookup key here, whereas the explicit branch looks
        // up the raw input string.
        project = await _pmcNuGetSolutionManager.GetNuGetProjectAsync(selectedItem.Id);
        if (project == null)
        {
          throw new SelectedProjectException($"The selected project '{selectedItem.Name}' is invalid.");
        }
      }
      else
      {
        project = await _pmcNuGetSolutionManager.GetNuGetProjectAsync(inputProject);
        if (project == null)
        {
          throw new ProjectException($"The specified project '{inputProject}' is invalid.");
        }
      }

      return project;
    }

    /// <summary>
    /// Checks whether the solution is open and loaded.
    /// </summary>
    /// <exception cref="SolutionException">Thrown when the solution is not open or it's not loaded.</exception>
    public void CheckSolutionState()
    {
      // The order matters for the message: a missing solution is reported before a solution that
      // is open but still loading.
      if (!_pmcNuGetSolutionManager.IsSolutionOpen)
      {
        throw new SolutionException("The current environment doesn't have a solution open.");
      }
      
      if (_solutionListener.IsSolutionLoaded.Value == false)
      {
        throw new SolutionException("The solution hasn't been loaded yet. This command is not available right now.");
      }
    }

    /// <summary>
    /// Gets all the safe names of every non-root NuGet project that would be valid in the solution
    /// (not just the ones that are currently loaded).
    /// </summary>
    /// <returns>The list of valid project names.</returns>
    public async Task<List<string>> GetAllValidProjectNamesAsync()
    {
      // The list is materialised because it is enumerated twice: once to start the safe-name
      // lookups and once for the synchronous names.
      var nuGetProjects = (await _pmcNuGetSolutionManager.GetNuGetProjectsAsync()).ToList();
      // All safe-name lookups start here at once and run while the loop below adds the other
      // names; they are awaited together afterwards.
      var safeNamesTasks = nuGetProjects.Select(_pmcNuGetSolutionManager.GetNuGetProjectSafeNameAsync).ToArray();

      // The set is case-insensitive, so "App" and "app" collapse into one entry, and a project
      // whose unique name equals its safe name contributes one entry. The returned list has no
      // defined order.
      var nameSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      foreach (var nuGetProject in nuGetProjects)
      {
        nameSet.Add(_pmcNuGetSolutionManager.GetUniqueNameOrName(nuGetProject));
      }

      foreach (var safeName in await Task.WhenAll(safeNamesTasks))
      {
        nameSet.Add(safeName);
      }

      return nameSet.ToList();
    }

    private void InvalidateFeedCredentials(NuGetFeed[] feeds)
    {
      foreach (var feed in feeds)
      {
        feed.InvalidateCredentials(_nuGetFeedManager);
      }
    }

    private async Task<IEnumerable<NuGetFeed>> GetNuGetFeedsAsync([CanBeNull] string source, [NotNull] ICmdletOperations cmdletOperations,
      [NotNull] ISelectedItemProvider selectedItemProvider, Lifetime lifetime)
    {
      if (string.IsNullOrEmpty(source))
      {
        var selectedItem = await selectedItemProvider.GetSelectedSourceItemAsync(cmdletOperations, lifetime);
        if (selectedItem == null)
        {
          throw new SelectedPackageSourceException("No package source selected.");
        }

        // The special "all sources" selection expands to every enabled feed of the valid effective
        // config instead of a single feed.
        if (SelectionItemRepository.AllNuGetSources.Equals(selectedItem))
        {
          return _nuGetConfigManager.EffectiveConfig.Value.Valid.EnabledFeeds;
        }

        // The feed id is derived from a PackageSource built from the selected item's Id and Name,
        // and the feed manager must know that id.
        var feedId = NuGetExtensions.GetFeedId(new PackageSource(selectedItem.Id, selectedItem.Name));
        var selectedFeed = _nuGetFeedManager.GetFeed(feedId);
        if (selectedFeed == null)
        {
          throw new SelectedPackageSourceException($"The selected package source '{selectedItem.Name}' is invalid.");
        }

        return new[] { selectedFeed };
      }

      // An explicit source is either a configured feed's id (ValidateSourceAsync returns FeedId
      // for matched feeds) or a validated path or URL. An unknown one is wrapped in a new
      // NuGetFeed instead of failing.
      return new[]
      {
        _nuGetFeedManager.GetFeed(source) ?? new NuGetFeed(new PackageSource(source))
      };
    }

    private async Task<SourceValidationResult> ValidateSourceAsync([CanBeNull] string inputSource,
      [NotNull] ICmdletOperations session, Lifetime lifetime)
    {
      if (string.IsNullOrEmpty(inputSource))
      {
        return SourceValidationResult.None;
      }

      // Configured feeds take precedence: a case-insensitive match on a feed's name or URL skips
      // all path handling.
      var matchedFeed = GetMatchingFeed(inputSource);
      if (matchedFeed != null)
      {
        return SourceValidationResult.Valid(matchedFeed.FeedId);
      }

      var source = UriUtility.GetLocalPath(inputSource);
      var packageSource = new PackageSource(source);

      // Strings that parse as a relative or absolute URI go through PowerShell path translation.
      // When translation succeeds and the target exists, the translated path replaces the source.
      // When Exists is false, the source is rejected. Otherwise the untranslated local path is
      // kept.
      if (Uri.TryCreate(source, UriKind.RelativeOrAbsolute, out _))
      {
        var translationResult = await session.TryTranslatePSPathAsync(lifetime, source);

        if (translationResult.IsSuccess && translationResult.Exists == true)
        {
          source = translationResult.OutputPath;
          packageSource = new PackageSource(source);
        }
        else if (translationResult.Exists == false)
        {
          return SourceValidationResult.UnknownSource(source);
        }
      }
      else if (!packageSource.IsHttp)
      {
        // Input that is neither URI-shaped nor HTTP has no source type that can be used.
        return SourceValidationResult.UnknownSourceType(source);
      }

      // An HTTP source must also parse through TrySourceAsUri. If it does not, it is rejected as
      // an unknown source type rather than passed on as valid.
      if (packageSource != null && packageSource.IsHttp && packageSource.TrySourceAsUri == null)
      {
        return SourceValidationResult.UnknownSourceType(source);
      }

      return SourceValidationResult.Valid(source);
    }

    [CanBeNull]
    private NuGetFeed GetMatchingFeed([NotNull] string source)
    {
      // The search covers AllFeeds rather than EnabledFeeds. When several feeds match, the first
      // in config order wins.
      return _nuGetConfigManager.EffectiveConfig.Value.Valid.AllFeeds.FirstOrDefault(f =>
        string.Equals(f.Name, source, StringComparison.OrdinalIgnoreCase) ||
        string.Equals(f.Url, source, StringComparison.OrdinalIgnoreCase));
    }
  }
}
