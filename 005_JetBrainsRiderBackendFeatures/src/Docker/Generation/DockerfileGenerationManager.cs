/*
 * Adds Docker support to a .NET Core project. EnableDocker checks eligibility under a read lock
 * and generates Dockerfile text for the project's single target framework. It writes that text
 * beside the project, together with a .dockerignore in the solution directory. Writing runs under
 * the project write lock: it first asks for the files to be made writable, then works inside a
 * committing solution transaction that adds both files to the project. Afterwards it stores the
 * chosen target OS as an MSBuild property and reports the new Dockerfile, its context directory
 * and several project properties to the protocol model. If eligibility or writability fails, it
 * returns null without writing anything.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  [ShellComponent]
  public class DockerfileGenerationManager
  {
    public DockerfileGenerationManager(ILogger logger)
    {
      myLogger = logger;
    }

    public bool CanEnableDockerSupport(IProject project, bool checkDockerfileExists = true)
    {
      using (project.Locks.UsingReadLock())
      {
        // Support can be enabled only for a .NET Core project with no file named Dockerfile
        // anywhere in its tree, so this returns false after a successful EnableDocker; without
        // checkDockerfileExists it tells only whether the project is one Docker supports.
        return project.IsDotNetCoreProject() && (!checkDockerfileExists || project.GetSubItemsRecursively(DockerfileName).IsEmpty());
      }
    }

    /// <summary>
    /// Returns the Dockerfile path on success, or null when support can't be enabled or the files
    /// can't be made writable; openFile is only forwarded in the event.
    /// </summary>
    public VirtualFileSystemPath? EnableDocker(IProject project, DockerTargetPlatform targetPlatform, bool openFile = false)
    {
      if (!CanEnableDockerSupport(project))
      {
        myLogger.Error($"Can not enable docker support in project {project.Name}");
        return null;
      }

      // The type may be null even though eligibility passed, because TryGet applies stricter
      // checks than IsDotNetCoreProject; generation and the event both accept a null type.
      var dockerProjectType = project.TryGet();
      var projectDir = project.GetSolution().SolutionDirectory;
      var dockerfilePath = project.Location.Combine(DockerfileName);

      // Asserts a single target framework id, which Generate and the .NET 8 check in SendEvent
      // depend on.
      var targetFrameworkId = project.TargetFrameworkIds.SingleItem().NotNull("targetFrameworkId != null");
      var dockerfileContent = DockerfileContentGenerator.Generate(project, targetFrameworkId, dockerProjectType, projectDir, targetPlatform);

      // Despite its name this is the .dockerignore path in the solution directory; the solution
      // directory itself is what SendEvent reports as the build context.
      var dockerfileContextPath = projectDir.Combine(DockerIgnoreFileName);
      var dockerIgnoreContent = ResourceUtil.ReadResourceText("DockerIgnoreTemplate.txt");

      if (!TryWriteContent(project, dockerfilePath, dockerfileContextPath, dockerfileContent, dockerIgnoreContent))
        return null;

      SetupProjectProperties(project, targetPlatform);
      SendEvent(project, targetFrameworkId, dockerProjectType, dockerfilePath, projectDir, openFile);
      return dockerfilePath;
    }

    private bool TryWriteContent(IProject project, VirtualFileSystemPath dockerfilePath, VirtualFileSystemPath dockerIgnorePath, string dockerfileContent, string dockerIgnoreContent)
    {
      using (project.Locks.UsingWriteLock())
      {
        var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
        ensureWritableCollection.AddProject(project);
        ensureWritableCollection.AddPaths(dockerfilePath, dockerIgnorePath);
        using (var ensureWritableCookie = ensureWritableCollection.CreateCookie())
        {
          // The cookie is disposed before any writing, and on failure nothing is written.
          if (ensureWritableCookie.EnsureWritableResult != EnsureWritableResult.SUCCESS)
            return false;
        }

        using (var cookie = project.GetSolution().CreateTransactionCookie(DefaultAction.Commit, myInitializeDockerSupportCommandName))
        {
          dockerfilePath.WriteAllText(dockerfileContent);
          // An existing .dockerignore is left untouched, while the Dockerfile is always written.
          if (!dockerIgnorePath.ExistsFile)
            dockerIgnorePath.WriteAllText(dockerIgnoreContent);
          // Both files are registered with the project inside the transaction, which commits on
          // dispose by default.
          cookie.AddFile(project, dockerfilePath);
          cookie.AddFile(project, dockerIgnorePath);
        }
      }

      return true;
    }

    private static void SetupProjectProperties(IProject project, DockerTargetPlatform targetPlatform)
    {
      var projectMark = project.GetProjectMark();
      if (projectMark == null)
        return;

      // Only MSBuild-hosted projects get the property; a missing project mark or another host type
      // skips this step silently.
      var projectHost = project.GetSolution().ProjectsHostContainer().GetComponent<ISolutionHost>().GetProjectHost(projectMark) as MsBuildProjectHost;
      if (projectHost == null)
        return;

      // Writes DockerDefaultTargetOS with the platform's ToString value, for example Linux.
      projectHost.SaveProperties(projectMark, new List<RdSaveProperty> {
        MsBuildModelHelper.CreateSimpleSaveProperty("DockerDefaultTargetOS",targetPlatform.ToString())
      });
    }

    private static void SendEvent(IProject project, TargetFrameworkId targetFrameworkId, DockerProjectType? projectType, VirtualFileSystemPath dockerfilePath,
      VirtualFileSystemPath dockerfileContextPath, bool openFile)
    {
      var developmentMode = project.GetUniqueRequestedProjectProperty("ContainerDevelopmentMode");
      var buildArguments = project.GetUniqueRequestedProjectProperty("DockerfileBuildArguments");
      var runArguments = project.GetUniqueRequestedProjectProperty("DockerfileRunArguments");
      var tag = project.GetUniqueRequestedProjectProperty("DockerfileTag");
      var projectName = DockerNameUtil.RemoveInvalidSymbols(project.Name);

      // When DockerfileTag is empty, the tag falls back to the project name with invalid symbols
      // removed. IsDotNetCoreProject means TryGet recognized the project, and a framework major
      // version of 8 gives IsNetCore80OrLater true while 7 gives false.
      var dockerfileProjectProperties = new RdDockerfileProjectProperties(dockerfilePath.FullPath, dockerfileContextPath.FullPath, developmentMode, buildArguments,
        runArguments, string.IsNullOrEmpty(tag) ? projectName : tag, projectName, IsAspNetCore: projectType == DockerProjectType.AspNet,
        IsNetCore80OrLater: targetFrameworkId.Version.Major >= 8, IsDotNetCoreProject: projectType.HasValue, OpenFile: openFile);

      project.GetSolution().GetProtocolSolution().GetDockerModel().DockerfileCreated(dockerfileProjectProperties);
    }

    private readonly ILogger myLogger;
    private readonly string myInitializeDockerSupportCommandName = Strings.InitializeDockerSupport_Text;

    private const string DockerfileName = "Dockerfile";
    private const string DockerIgnoreFileName = ".dockerignore";
  }
}
