/*
 * Answers project questions from the PowerShell module over the backend model. It also forwards
 * the signal that shows the console. Projects cross the protocol as RdProject ids taken from the
 * project model view host, and GetProjectById turns an id back into a project. Lookups that scan
 * the whole solution first take the project list inside a shell read action, then filter it
 * outside that action. The VsProjectCompatibilityService is resolved once per SetupModel call and
 * shared by the handlers that need CPS checks or Visual Studio unique names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.EnvDTE.Host.Callback.Impl.ProjectModelImpl;
using JetBrains.EnvDTE.Host.Callback.Util;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.Rider.PMC.Plugin;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class PSModelVisualStudioInitializer : IPSModelInitializer
{
  private readonly ISolution mySolution;
  private readonly ProjectModelViewHost myViewHost;
  private readonly NuGetProjectCache myNuGetProjectCache;

  public PSModelVisualStudioInitializer(
    ISolution solution,
    ProjectModelViewHost viewHost,
    NuGetProjectCache nuGetProjectCache,
    ShellRdDispatcher rdDispatcher
  )
  {
    mySolution = solution;
    myViewHost = viewHost;
    myNuGetProjectCache = nuGetProjectCache;
  }

  public void SetupModel(RdPsModuleBackendModel model, Lifetime connectionLifetime, IScheduler scheduler)
  {
    var vsProjectCompatibilityService = mySolution.GetComponent<VsProjectCompatibilityService>();

    // Project utils
    model.GetProjectProperty.SetAsync((lifetime, args) =>
    {
      // An unknown id throws here, so the async property request fails instead of returning a
      // value.
      var project = GetProjectById(args.Project);
      return project.GetPropertyAsync(lifetime, args.PropertyName);
    });

    model.GetProjectFullPath.SetSync(args => { return GetProjectById(args).ProjectFileLocation.FullPath; });

    model.GetProjectTypeGuids.SetSync(args =>
    {
      // Format "B" wraps each GUID in braces with hyphens, and the whole string is then
      // upper-cased, giving the {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX} form.
      return GetProjectById(args).ProjectProperties.ProjectTypeGuids.Select(guid => guid.ToString("B").ToUpperInvariant()).ToList();
    });

    model.GetProjectName.SetAsync(async (lifetime, args) =>
    {
      // Candidates share the requested name, and the first one whose project file path or folder
      // path equals FullName exactly wins.
      var project = await ShellLifetimes.StartReadActionAsync(
        lifetime,
        () => mySolution.GetProjectsByName(args.Name).FirstOrDefault(
          p => p.ProjectFileLocation.FullPath == args.FullName || p.Location.FullPath == args.FullName
        )
      );
      if (project == null) return null;

      // A name from the NuGet project cache takes precedence, and the custom unique name is used
      // only when the cache has none.
      return myNuGetProjectCache.GetUniqueProjectName(project) ?? project.GetCustomUniqueName();
    });

    model.GetProjectByUniqueName.SetAsync(async (lifetime, name) =>
    {
      var project = await GetProjectAsync(lifetime, name, vsProjectCompatibilityService);
      if (project == null) return null;

      var id = myViewHost.GetIdByItem(project);
      // An id of 0 is treated as having no view item, so the caller gets null rather than an
      // unusable project reference.
      return id != 0 ? new RdProject(id) : null;
    });

    // Misc
    model.ShowPMC.Advise(connectionLifetime, () =>
    {
      SolutionRdFrontendBackendModelEx.GetRdFrontendBackendModel(mySolution.GetProtocolSolution()).ShowPMC();
    });

    model.IsCPSProject.SetSync(args => { return vsProjectCompatibilityService.IsCPSProject(GetProjectById(args)); });

    model.GetLoadedProjects.SetAsync(async (lifetime, _) =>
    {
      ICollection<IProject>? allProjects = null;

      // The read action only fills allProjects, and the filtering below runs after it completes.
      await ShellLifetimes.StartReadActionAsync(
        lifetime,
        () =>
        {
          allProjects = mySolution.GetAllProjects();
        }
      );

      // Only projects that are not CPS, not C++, not solution folders and not file-based programs
      // are reported as loaded.
      return allProjects!.Where(
          p => !vsProjectCompatibilityService.IsCPSProject(p) &&
               !p.IsCppProject() &&
               !p.IsSolutionFolder() &&
               !p.IsFileBasedProgramProject()
        )
        .Select(p => new RdProject(myViewHost.GetIdByItem(p))).ToList();
    });
  }

  /// <summary>
  /// Resolves a protocol id back to a project and throws InvalidOperationException when the view
  /// host has no project for it.
  /// </summary>
  private IProject GetProjectById(RdProject args)
  {
    var project = myViewHost.GetItemById<IProject>(args.Id);
    if (project == null)
      throw new InvalidOperationException($"Project not found for id: {args.Id}.");

    return project;
  }

  [ItemCanBeNull]
  private async Task<IProject?> GetProjectAsync(
    Lifetime lifetime,
    string name,
    VsProjectCompatibilityService vsProjectCompatibilityService)
  {
    ICollection<IProject>? allProjects = null;

    await ShellLifetimes.StartReadActionAsync(
      lifetime,
      () =>
      {
        allProjects = mySolution.GetAllProjects();
      }
    );

    // Matching ignores case, and when several projects share a unique name the first in the
    // solution's list is returned.
    return allProjects!.FirstOrDefault(
      p => string.Equals(
        vsProjectCompatibilityService.GetVSUniqueName(p),
        name,
        StringComparison.OrdinalIgnoreCase
      )
    );
  }
}
