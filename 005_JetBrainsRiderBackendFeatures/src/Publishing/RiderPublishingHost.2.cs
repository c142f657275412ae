/*
 * Keeps the protocol's table of publishable projects, keyed by project GUID, in step with the
 * solution. The constructor loads the supported publish methods and queues a solution-load task
 * that subscribes to project-model changes and adds each current project; later toolset changes
 * repeat that work under a read lock. Each repeat ends the previous subscription through a
 * sequential lifetime. Change notifications go through OnProjectModelChange, which adds, removes
 * or rebuilds a project's entry. A rebuild happens when properties, target frameworks or .pubxml
 * files under Properties/PublishProfiles change. Each entry combines project flags, per-framework
 * outputs and publish profiles read line by line from .pubxml files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Publishing
{
  [SolutionComponent]
  public sealed class RiderPublishingHost
  {
    private readonly ISolution mySolution;
    private readonly ChangeManager myChangeProvider;
    private readonly ISolutionToolset mySolutionToolset;
    private readonly ILogger myLogger;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly IShellLocks myLocks;
    private readonly PublishableProjectsModel myPublishableProjectsModel;
    private readonly MsBuildProjectTargetContainer myProjectTargetContainer;
    /// <summary>
    /// Lowercase publish-method names checked against a profile's lowercased WebPublishMethod; it
    /// stays empty while the toolset has no build tool, so every profile then counts as
    /// unrecognized.
    /// </summary>
    private readonly HashSet<string> mySupportedTargets = new HashSet<string>();
    private readonly NuGetInstalledPackageChecker myNuGetChecker;

    /// <summary>
    /// Written by the load task and read in the toolset Changed handler; volatile so the handler
    /// sees the write once the first population has finished.
    /// </summary>
    private volatile bool myProjectsInitiallyPopulated;

    public RiderPublishingHost(
      Lifetime lifetime,
      ISolution solution, 
      ChangeManager changeProvider, 
      ISolutionToolset solutionToolset,
      ILogger logger,
      ProjectModelViewHost projectModelViewHost,
      IShellLocks locks, 
      MsBuildProjectTargetContainer projectTargetContainer,
      ISolutionLoadTasksScheduler scheduler)
    {
      mySolution = solution;
      myChangeProvider = changeProvider;
      mySolutionToolset = solutionToolset;
      myLogger = logger;
      myProjectModelViewHost = projectModelViewHost;
      myLocks = locks;
      myProjectTargetContainer = projectTargetContainer;
      myPublishableProjectsModel = solution.GetProtocolSolution().GetPublishableProjectsModel();
      myNuGetChecker = solution.GetComponent<NuGetInstalledPackageChecker>();

      // Each Next() ends the lifetime handed out before it, which drops the Changed2 subscription
      // made by the previous PopulateProjects, so repeated population does not stack handlers.
      var toolsetSeqLifetimes = new SequentialLifetimes(lifetime);
      solutionToolset.Changed.Advise(lifetime, () =>
      {
        if (!myProjectsInitiallyPopulated) return; // ignore notifications until first tasks is executed

        // We don't care about project lifetimes, because when project is unloaded or invalidated, it's removed from activity list automatically
        ReloadSupportedTargets();
        // PopulateProjects asserts read access, so this handler takes a read lock itself before
        // populating.
        using (ReadLockCookie.Create())
          PopulateProjects(toolsetSeqLifetimes.Next());
      });
      
      ReloadSupportedTargets();
      // The first population is deferred to the PreparePsi load stage, and the flag is set only
      // after it, so toolset changes arriving earlier are ignored rather than populating twice.
      scheduler.EnqueueTask(new SolutionLoadTask("Enqueue populate projects",
        SolutionLoadTaskKinds.PreparePsi, 
        () =>
        {
          ReloadSupportedTargets();
          PopulateProjects(toolsetSeqLifetimes.Next());
          myProjectsInitiallyPopulated = true;
        }));
      
    }

    /// <summary>
    /// A project counts as Blazor when either of the two WebAssembly server packages is installed
    /// in it.
    /// </summary>
    private bool isBlazorProject(IProject project) => myNuGetChecker.IsPackageInstalled(project, "microsoft.aspnetcore.components.webassembly.devserver") ||
                                                      myNuGetChecker.IsPackageInstalled(project, "microsoft.aspnetcore.components.webassembly.server");

    private void ReloadSupportedTargets()
    {
      // Cleared first so a missing build tool leaves the set empty instead of keeping stale names.
      mySupportedTargets.Clear();
      if (mySolutionToolset.GetBuildTool() == null) return;
     
      mySupportedTargets.AddItems("docker",
        "filesystem",
        "kudu",
        "msdeploy",
        "msdeploypackage",
        "package");
    }

    private void PopulateProjects(Lifetime lifetime)
    {
      myLocks.AssertReadAccessAllowed();
      
      // The subscription lives only as long as the given lifetime, which the next population run
      // terminates.
      myChangeProvider.Changed2.Advise(lifetime, args =>
      {
        foreach (var change in args.ChangeMap.GetChanges<ProjectModelChange>())
          OnProjectModelChange(change);
      });

      // Entries are written by GUID, so a repeated run replaces existing entries rather than
      // duplicating them.
      foreach (var project in mySolution.GetAllProjects())
        AddPublishableProject(project);
    }

    [CanBeNull]
    private List<PublishXmlModel> CollectPublishProfiles(IProject project)
    {
      // Walks non-linked Properties, then PublishProfiles, then its .pubxml files; if SingleItem
      // gives null at either folder step, the chain yields null and the caller substitutes an
      // empty list.
      var publishFiles = project.GetSubFolders("Properties", it => !it.IsLinked).SingleItem()
        ?.GetSubFolders("PublishProfiles", it => !it.IsLinked).SingleItem()
        ?.GetSubFiles().Where(it => it.Name.EndsWith(".pubxml"));
      return publishFiles?.ToList(CreatePubXmlModel);
    }

    private bool IsDotNetCore(IProject project) => project.IsDotNetCoreProject();
    private bool IsWebProject(IProject project) => project.IsWebApplication() || project.IsWebProject();
    /// <summary>
    /// True when the first non-null requested AzureFunctionsVersion value is non-empty.
    /// </summary>
    private bool IsAzureFunctionsProject(IProject project) => !string.IsNullOrEmpty(project.GetRequestedProjectProperties("AzureFunctionsVersion").FirstNotNull());

    private PublishXmlModel CreatePubXmlModel(IProjectFile it)
    {
      var name = it.Name;
      var document = it.GetDocument();
      var path = document.TryGetFilePath().ToString();
      var lineCount = (int)document.GetLineCount();

      // Files over 8192 characters or 128 lines are not scanned; the model carries only name and
      // path, with all flags false and empty or null values.
      if (document.GetTextLength() > 8192 || lineCount > 128)
      {
        return new PublishXmlModel(name, path, false, false, "", "", "", "", false, null, null);
      }

      // Method, provider, configuration and platform start empty while UserName and
      // TargetFramework start null, so the early exit treats an empty UserName or TargetFramework
      // element as found, but an empty method element as still missing.
      var providerName = "";
      var provider = "";
      string username = null;
      var lastUsedConfiguration = "";
      var lastUsedPlatform = "";
      string targetFramework = null;
      // Each line yields at most one value, chosen by the first tag it contains; a later line with
      // the same tag overwrites the earlier value until the early exit.
      for (var i = 0; i < lineCount; i++)
      {
        var line = document.GetLineText((Int32<DocLine>)i);
        if (line.Contains("<WebPublishMethod>"))
          provider = GetNodeValue(line);
        else if (line.Contains("<PublishProvider>"))
          providerName = GetNodeValue(line);
        else if (line.Contains("<TargetFramework>"))
          targetFramework = GetNodeValue(line);
        else if (line.Contains("<LastUsedBuildConfiguration>"))
          lastUsedConfiguration = GetNodeValue(line);
        else if (line.Contains("<LastUsedPlatform>"))
          lastUsedPlatform = GetNodeValue(line);
        else if (line.Contains("<UserName>"))
          username = GetNodeValue(line);

        // The scan stops once method, provider, TargetFramework, configuration, platform and
        // UserName have all been found.
        if (provider.IsNotEmpty() && providerName.IsNotEmpty() && targetFramework != null &&
            lastUsedConfiguration.IsNotEmpty() && lastUsedPlatform.IsNotEmpty() && username != null)
          break;
      }

      // The match ignores case only through ToLower: "MSDeploy" becomes "msdeploy", which is in
      // the set, while an empty method is never recognized.
      var recognized = mySupportedTargets.Contains(provider.ToLower());
      var elevation = false;
      // For MSDeploy a second scan stops at the first MSDeployPublishMethod line; elevation is set
      // only if that line contains InProc.
      if (string.Equals(provider, "MsDeploy", StringComparison.OrdinalIgnoreCase))
      {
        for (var i = 0; i < lineCount; i++)
        {
          var line = document.GetLineText((Int32<DocLine>)i);
          if (line.Contains("<MSDeployPublishMethod>"))
          {
            if (line.Contains("InProc"))
              elevation = true;
            break;
          }
        }
      }
      // Only Kudu, or MSDeploy without elevation, is supported; for example MSDeploy with an
      // InProc publish method gives elevation true and supported false.
      var supported = string.Equals(provider, "kudu", StringComparison.OrdinalIgnoreCase) ||
                      (string.Equals(provider, "msdeploy", StringComparison.OrdinalIgnoreCase) && !elevation);
      myLogger.Verbose($"Found publishing target at {name}: provider {providerName} method {provider} elevation {elevation}");
      
      
      // The fourth argument is the inverse of recognized, so it is true for a method outside the
      // supported set.
      return new PublishXmlModel(name, path, elevation, !recognized, providerName, provider, lastUsedConfiguration, lastUsedPlatform, supported, username, targetFramework);

      string GetNodeValue(string lineText)
      {
        // Takes the text between the first '>' and the last '<' of the line, e.g. "
        // <LastUsedPlatform>Any CPU</LastUsedPlatform>" gives "Any CPU".
        return lineText.Substring(lineText.IndexOf('>') + 1, lineText.LastIndexOf('<') - lineText.IndexOf('>') - 1);
      }
    }

    private PublishableProjectModel CreatePublishableProjectModel(IProject project)
    {
      var outputs = new List<PublishableProjectOutput>();
      // One output entry per target framework of the project, each with its own output file path.
      foreach (var id in project.TargetFrameworkIds)
      {
        var tf = project.GetRequestedProjectProperty(id, "TargetFramework");
        var presentable = id.PresentableString;
        var moniker = id.TryGetShortIdentifier() ?? id.PresentableString;

        // A hyphen in the framework's presentable string or in its TargetFramework property (e.g.
        // "net6.0-windows") makes the property value replace both the label and the moniker.
        if (id.PresentableString.Contains("-") || (tf != null && tf.Contains("-")))
        {
          presentable = tf;
          moniker = tf;
        }

        // Output paths use forward slashes regardless of platform.
        outputs.Add(new PublishableProjectOutput(presentable, moniker, project.GetOutputFilePath(id).NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix)));
      }

      // Without a project mark, both Publish and WebPublish flags are false.
      var projectMark = project.GetProjectMark();
      var publishProjectModel = new PublishableProjectModel(
        project.Name, 
        myProjectModelViewHost.GetIdByItem(project),
        project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        IsDotNetCore(project),
        IsWebProject(project),
        IsAzureFunctionsProject(project),
        CollectPublishProfiles(project) ?? new List<PublishXmlModel>(),
        outputs,
        isBlazorProject(project),
        projectMark != null && myProjectTargetContainer.HasTarget(projectMark, "Publish"),
        projectMark != null && myProjectTargetContainer.HasTarget(projectMark, "WebPublish"));
      // The callback is evaluated when the protocol asks about a target name; it uses the captured
      // mark and answers false when there is none.
      publishProjectModel.HasTarget.Set(targetName =>
      {
        var mark = projectMark;
        if (mark == null) return false;
        return MsBuildImportsAnalyzer.HasPossibleImport(mark, targetName);
      });
      return publishProjectModel;
    }

    private void AddPublishableProject(IProject project)
    {
      // in tests
      if (project.ProjectFile == null) return;
      var projectModel = CreatePublishableProjectModel(project);
      myLogger.Verbose($"Adding a publishable project [{project.Guid}]: {projectModel})");
      // The indexer replaces any existing entry for this GUID, so adding an already-listed project
      // just refreshes it.
      myPublishableProjectsModel.PublishableProjects[project.Guid] = projectModel;
    }
    
    private void UpdatePublishableProject(IProject project)
    {
      // in tests
      if (project.ProjectFile == null)
      {
        // Unlike AddPublishableProject, an update for a project without a project file removes its
        // existing entry.
        RemovePublishableProject(project);
        return;
      }

      var projectModel = CreatePublishableProjectModel(project);
      myPublishableProjectsModel.PublishableProjects[project.Guid] = projectModel;
    }

    private void RemovePublishableProject(IProject project)
    {
      myLogger.Verbose($"Removing a publishable project [{project.Guid}]: {project.Name})");
      myPublishableProjectsModel.PublishableProjects.Remove(project.Guid);
    }

    /// <summary>
    /// Reports whether a change touches publish profiles: adding, removing or moving a Properties
    /// or PublishProfiles folder, or adding, removing, moving or externally editing a .pubxml file.
    /// Subtree changes under those folders are searched recursively. Names are compared
    /// case-sensitively, so "properties" would not match.
    /// </summary>
    internal static bool IsPubxmlChange(ProjectModelChange change)
    {
      var projectModelElement = change.ProjectModelElement;
      var name = projectModelElement.Name;

      if (name == "Properties" || name == "PublishProfiles")
      {
        if (change.IsSubtreeChanged)
        {
          foreach (var child in change.GetChildren())
          {
            if (IsPubxmlChange(child))
              return true;
          }
        }
        else if (change.IsAdded || change.IsRemoved || change.IsMovedIn || change.IsMovedOut)
          return true;
      }
      else if (name.EndsWith(".pubxml"))
      {
        if (change.IsAdded || change.IsRemoved || change.IsMovedIn || change.IsMovedOut || change.IsExternallyChanged)
          return true;
      }

      return false;
    }

    /// <summary>
    /// For a project, a property or target-framework change rebuilds the entry before the
    /// add/remove checks; a change that is also an add therefore writes the entry twice with the
    /// same result. Changes to non-project elements and solution folders are searched recursively
    /// for nested project changes.
    /// </summary>
    private void OnProjectModelChange(ProjectModelChange change)
    {
      var project = change.ProjectModelElement as IProject;
      if (project != null && !project.IsSolutionFolder())
      {
        if (change.IsPropertiesChanged || change.IsTargetFrameworkChanged)
          UpdatePublishableProject(project);
        
        if (change.IsAdded)
          AddPublishableProject(project);
        else if (change.IsRemoved)
          RemovePublishableProject(project);
        else if (change.IsSubtreeChanged)
        {
          foreach (var child in change.GetChildren())
          {
            // At most one rebuild per project, however many profile changes the subtree holds.
            if (IsPubxmlChange(child))
            {
              UpdatePublishableProject(project);
              break;
            }
          }
        }
      }
      else
      {
        if (change.IsSubtreeChanged)
        {
          foreach (var child in change.GetChildren())
            OnProjectModelChange(child);
        }
      }
    }
  }
}
