/*
 * Adds a Dockerfile to a .NET Core project that has none, plus a solution-level .dockerignore,
 * then records the target OS in the project and notifies the frontend. EnableDocker runs the steps
 * in a fixed order: the eligibility check under a read lock, content generation, writing both
 * files under a write lock inside a transaction, saving DockerDefaultTargetOS, and sending
 * DockerfileCreated on the protocol model. A failed check or files that cannot be made writable
 * stop the sequence with null; otherwise the new Dockerfile path is returned.
 */
#nullable disable
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  [ShellComponent]
  public class DockerfileGenerationManager
  {
    private const string DockerfileName = "Dockerfile";
    private const string DockerIgnoreFileName = ".dockerignore";
    
    private readonly ILogger myLogger;
    /// <summary>
    /// Used as the name of the transaction that adds the generated files.
    /// </summary>
    private readonly string myInitializeDockerSupportCommandName = Strings.InitializeDockerSupport_Text;

    public DockerfileGenerationManager(ILogger logger)
    {
      myLogger = logger;
    }

    public bool CanEnableDockerSupport(IProject project)
    {
      using var _ = project.Locks.UsingReadLock();
      // A file named Dockerfile at any depth under the project blocks enabling, not only one in
      // the project root.
      return project.IsDotNetCoreProject() && project.GetSubItemsRecursively(DockerfileName).IsEmpty();
    }
    
    public VirtualFileSystemPath? EnableDocker(IProject project, DockerTargetPlatform targetPlatform, bool openFile = false)
    {
      if (!CanEnableDockerSupport(project))
      {
        myLogger.Error($"Can not enable docker support in project {project.Name}");
        return null;
      }

      // May be null for an unsupported project type; generation and the event still go ahead with
      // that null.
      var projectType = project.TryGet();
      var solutionDirectory = project.GetSolution().SolutionDirectory;
      var dockerfilePath = project.Location.Combine(DockerfileName);
      // NotNull asserts that a single target framework was found.
      var targetFrameworkId = project.TargetFrameworkIds.SingleItem().NotNull("targetFrameworkId != null");
      var dockerfileContent = DockerfileContentGenerator.Generate(project, targetFrameworkId, projectType, solutionDirectory, targetPlatform);
      
      // The .dockerignore lives in the solution directory, which SendEvent also reports as the
      // Docker build context.
      var dockerIgnorePath = solutionDirectory.Combine(DockerIgnoreFileName);
      var dockerIgnoreContent = ResourceUtil.ReadResourceText("DockerIgnoreTemplate.txt");

      if (!TryWriteContent(project, dockerfilePath, dockerIgnorePath, dockerfileContent, dockerIgnoreContent))
        return null;
      
      SetupProjectProperties(project, targetPlatform);
      SendEvent(project, targetFrameworkId, projectType, dockerfilePath, solutionDirectory, openFile);
      return dockerfilePath;
    }

    private bool TryWriteContent(IProject project, VirtualFileSystemPath dockerfilePath, VirtualFileSystemPath dockerIgnorePath, string dockerfileContent, string dockerIgnoreContent)
    {
      // The write lock covers both the writability check and the transaction below.
      using var _ = project.Locks.UsingWriteLock();
      
      var ensureWritableHandler = project.GetComponent<IEnsureWritableHandler>();
      var ensureWritableCollection = ensureWritableHandler.CreateCollection();
      ensureWritableCollection.AddProject(project);
      ensureWritableCollection.AddPaths(dockerfilePath, dockerIgnorePath);
      // Both paths must pass the writability check before anything is written; if it fails, no
      // file is touched and EnableDocker returns null.
      using (var cookie = ensureWritableCollection.CreateCookie(null))
      {
        if (cookie.EnsureWritableResult != EnsureWritableResult.SUCCESS)
          return false;
      }
      
      // With DefaultAction.Commit, the transaction commits when this cookie is disposed at the end
      // of the method.
      using var transactionCookie = project.GetSolution().CreateTransactionCookie(DefaultAction.Commit, myInitializeDockerSupportCommandName);
      dockerfilePath.WriteAllText(dockerfileContent);
      // An existing .dockerignore is kept unchanged, yet it is still added to the project below.
      if (!dockerIgnorePath.ExistsFile)
        dockerIgnorePath.WriteAllText(dockerIgnoreContent);
      transactionCookie.AddFile(project, dockerfilePath);
      transactionCookie.AddFile(project, dockerIgnorePath);
      return true;
    }
    
    private static void SetupProjectProperties(IProject project, DockerTargetPlatform targetPlatform)
    {
      // Without a project mark or an MSBuild host the property is skipped silently, while the
      // files stay written.
      var projectMark = project.GetProjectMark();
      if (projectMark == null)
        return;
      
      var projectHost = project.GetSolution().ProjectsHostContainer().GetComponent<ISolutionHost>().GetProjectHost(projectMark) as MsBuildProjectHost;
      if (projectHost == null)
        return;

      // The enum name is stored as the value, for example DockerDefaultTargetOS = Linux.
      projectHost.SaveProperties(projectMark, new List<RdSaveProperty>
      {
        MsBuildModelHelper.CreateSimpleSaveProperty("DockerDefaultTargetOS", targetPlatform.ToString())
      });
    }
    
    private static void SendEvent(IProject project, TargetFrameworkId targetFrameworkId, DockerProjectType? projectType, VirtualFileSystemPath dockerfilePath, VirtualFileSystemPath dockerfileContextPath, bool openFile)
    {
      // These properties may be null; the later ! operators only silence nullability warnings.
      var developmentMode = project.GetUniqueRequestedProjectProperty("ContainerDevelopmentMode");
      var buildArguments = project.GetUniqueRequestedProjectProperty("DockerfileBuildArguments");
      var runArguments = project.GetUniqueRequestedProjectProperty("DockerfileRunArguments");
      var imageName = project.GetUniqueRequestedProjectProperty("DockerfileTag");
      var projectName = DockerNameUtil.RemoveInvalidSymbols(project.Name);
      
      var isAspNetProject = projectType == DockerProjectType.AspNet;
      // For example, net8.0 gives Major 8 and true, while net7.0 gives false.
      var isDotNet8OrHigher = targetFrameworkId.Version.Major >= 8;
      var hasSupportedProjectType = projectType != null;
      
      // When DockerfileTag is null or empty, the sanitized project name doubles as the image name.
      var dockerfileProjectProperties = new RdDockerfileProjectProperties(
        dockerfilePath.FullPath,
        dockerfileContextPath.FullPath,
        developmentMode!, 
        buildArguments!,
        runArguments!,
        string.IsNullOrEmpty(imageName) ? projectName : imageName,
        projectName,
        isAspNetProject,
        isDotNet8OrHigher,
        hasSupportedProjectType,
        openFile
      );
      // The frontend receives the paths, flags and openFile through the DockerfileCreated signal.
      project.GetSolution().GetProtocolSolution().GetDockerModel().DockerfileCreated(dockerfileProjectProperties);
    }
  }
}
