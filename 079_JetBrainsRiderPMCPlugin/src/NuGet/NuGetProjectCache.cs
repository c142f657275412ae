using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

/// <summary>
/// The NuGet projects of the solution with the names the console knows them by: the short name,
/// the unique name (the project file relative to the solution) and the custom unique name. A short
/// name that several projects share is ambiguous; such a project goes by its unique name. Built
/// once the solution has loaded, and anew after each change of its projects.
/// </summary>
[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class NuGetProjectCache
{
    private readonly ISolution _solution;
    private readonly ILazy<PMCNuGetSolutionManager> _solutionManager;
    private readonly object _lock = new();
    private Dictionary<NuGetProject, (IProject Project, ProjectNames Names)> _projects = new();
    private HashSet<string> _ambiguousNames = new(StringComparer.OrdinalIgnoreCase);

    public NuGetProjectCache(ISolution solution, ILazy<PMCNuGetSolutionManager> solutionManager)
    {
        _solution = solution;
        _solutionManager = solutionManager;
    }

    public IProperty<bool> IsInitialized { get; } = new Property<bool>("NuGetProjectCache.IsInitialized") { Value = false };
    public ISignal<Unit> Changed { get; } = new Signal<Unit>();

    public void Initialize()
    {
        Update();
        IsInitialized.Value = true;
    }

    public void BeforeProjectsUpdated(Unit _)
    {
    }

    public void AfterProjectsUpdated(Unit _)
    {
        if (IsInitialized.Value) Update();
    }

    private void Update()
    {
        var projects = new Dictionary<NuGetProject, (IProject, ProjectNames)>();
        foreach (var project in _solution.GetAllProjects())
        {
            var nuGetProject = _solutionManager.Value.GetNuGetProject(project);
            if (nuGetProject != null) projects[nuGetProject] = (project, ProjectNames.From(project));
        }
        var ambiguous = projects.Values.GroupBy(p => p.Item2.ShortName, StringComparer.OrdinalIgnoreCase)
            .Where(g => g.Count() > 1).Select(g => g.Key);
        lock (_lock)
        {
            _projects = projects;
            _ambiguousNames = new HashSet<string>(ambiguous, StringComparer.OrdinalIgnoreCase);
        }
        Changed.Fire(Unit.Instance);
    }

    public bool IsAmbiguousProjectName(string name)
    {
        lock (_lock) return _ambiguousNames.Contains(name);
    }

    public IEnumerable<NuGetProject> GetNuGetProjects()
    {
        lock (_lock) return _projects.Keys.ToList();
    }

    public ProjectNames? GetProjectNames(NuGetProject nuGetProject)
    {
        lock (_lock) return _projects.TryGetValue(nuGetProject, out var entry) ? entry.Names : null;
    }

    public string? GetUniqueProjectName(NuGetProject nuGetProject) => GetProjectNames(nuGetProject)?.UniqueName;

    public string? GetUniqueProjectName(IProject project)
    {
        lock (_lock) return _projects.Values.Where(e => e.Project.Equals(project)).Select(e => e.Names.UniqueName).FirstOrDefault();
    }

    /// <summary>
    /// The project of a name: its short name where that is not ambiguous, else its unique or custom
    /// unique name; or of its id, which the console's selected project carries.
    /// </summary>
    public NuGetProject? GetNuGetProject(string safeName) => Find(safeName)?.Key;

    public IProject? GetRealProject(string safeName) => Find(safeName)?.Value.Project;

    private KeyValuePair<NuGetProject, (IProject Project, ProjectNames Names)>? Find(string name)
    {
        lock (_lock)
        {
            foreach (var entry in _projects)
            {
                var names = entry.Value.Names;
                if ((!_ambiguousNames.Contains(names.ShortName) && string.Equals(names.ShortName, name, StringComparison.OrdinalIgnoreCase))
                    || string.Equals(names.UniqueName, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(names.CustomUniqueName, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(names.ProjectId, name, StringComparison.OrdinalIgnoreCase))
                    return entry;
            }
            return null;
        }
    }
}
