/*
 * Adds Docker Compose support to a .NET Core project. It first gets a Dockerfile, either by
 * generating one through the Dockerfile generation manager or by searching the project directory.
 * It then looks for a compose file in the solution directory. If none exists, a new
 * docker-compose.yml is written and added to the solution items folder, which is created if
 * missing; otherwise generated service content is appended to the existing file. Afterwards the
 * protocol Docker model is told whether the file was created or updated.
 */
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Extension;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

/// <summary>
/// Registered as a shell component, so its collaborators arrive through the constructor.
/// </summary>
[ShellComponent]
public class DockerComposeGenerationManager
{
  private const string DockerfileName = "Dockerfile";
  /// <summary>
  /// Base names searched in the solution directory; a compose.yaml or compose.yml file wins over a
  /// docker-compose one when both exist.
  /// </summary>
  private const string ComposeFileName = "compose";
  private const string DockerComposeFileName = "docker-compose";

  private readonly ILogger myLogger;
  private readonly DockerComposeFileService myDockerComposeFileService;
  private readonly DockerfileGenerationManager myDockerfileGenerationManager;

  /// <summary>
  /// Localized command name that labels the project-model transaction adding a newly generated
  /// compose file to the solution.
  /// </summary>
  private readonly string myInitializeDockerComposeSupportCommandName =
    Backend.Resources.Strings.InitializeDockerComposeSupport_Text;

  public DockerComposeGenerationManager(ILogger logger, DockerComposeFileService dockerComposeFileService,
    DockerfileGenerationManager dockerfileGenerationManager)
  {
    myLogger = logger;
    myDockerComposeFileService = dockerComposeFileService;
    myDockerfileGenerationManager = dockerfileGenerationManager;
  }

  /// <summary>
  /// Only .NET Core projects qualify; EnableDockerCompose checks this first and logs an error and
  /// returns for any other project.
  /// </summary>
  public bool CanEnableDockerComposeSupport(IProject project)
  {
    return project.IsDotNetCoreProject();
  }

  public void EnableDockerCompose(IProject project, DockerTargetPlatform targetPlatform, bool openFile = false)
  {
    if (!CanEnableDockerComposeSupport(project))
    {
      myLogger.Error($"Can not enable Docker Compose support in project {project.Name}");
      return;
    }

    // Generation comes before any compose work, because the compose content is built around the
    // Dockerfile path returned here.
    var dockerfilePath = GetOrCreateDockerfile(project, targetPlatform);
    // we expect that dockerfile is already created in project
    if (dockerfilePath == null)
    {
      myLogger.Error($"Cannot find Docker for project {project.Name}");
      return;
    }

    var solution = project.GetSolution();
    var solutionDirectory = solution.SolutionDirectory;
    // Null when the project is not recognized as a Docker project type; that null reaches the
    // content generator and is reported to the model as hasSpecificProject = false.
    var projectType = DockerProjectTypeEx.TryGet(project);
    var model = solution.GetProtocolSolution().GetDockerModel();

    var composeFilePath = GetComposeFilePath(project, solutionDirectory);
    var hasSpecificProject = projectType != null;

    if (composeFilePath == null)
    {
      // A new file is always named docker-compose.yml, even though lookup checks compose.* first.
      composeFilePath = solutionDirectory.Combine(@"docker-compose.yml");
      GenerateNewComposeFile(solution, project, projectType, composeFilePath, dockerfilePath);

      model.DockerComposeCreated(
        new RdDockerComposeProperties(composeFilePath.FullPath, hasSpecificProject, openFile));
    }
    else
    {
      UpdateExistingComposeFile(solution, project, projectType, composeFilePath, dockerfilePath);
      model.DockerComposeUpdated(
        new RdDockerComposeProperties(composeFilePath.FullPath, hasSpecificProject, openFile));
    }
  }

  /// <summary>
  /// If the generation manager accepts the project, its EnableDocker result is returned. Otherwise
  /// the result is the first file named Dockerfile anywhere under the project location, searched
  /// recursively, or null when there is none.
  /// </summary>
  private VirtualFileSystemPath? GetOrCreateDockerfile(IProject project, DockerTargetPlatform targetPlatform)
  {
    if (myDockerfileGenerationManager.CanEnableDockerSupport(project))
    {
      return myDockerfileGenerationManager.EnableDocker(project, targetPlatform);
    }

    var dockerfilePath = project.Location.GetChildFiles(DockerfileName, PathSearchFlags.RecurseIntoSubdirectories)
      .FirstOrDefault();
    return dockerfilePath;
  }

  /// <summary>
  /// The wildcard also matches names such as compose.override.yml or compose.json, but the filter
  /// keeps only an exact base name with a yaml or yml extension. The comparisons use the platform
  /// path comparison, so case sensitivity follows the file system.
  /// </summary>
  private static VirtualFileSystemPath? GetComposeFilePath(IProject project, VirtualFileSystemPath solutionDirectory)
  {
    var composeYamlFile = solutionDirectory
      .GetChildFiles($"{ComposeFileName}.*")
      .FirstOrDefault(f => f.NameWithoutExtension.Equals(ComposeFileName, FileSystemDefinition.PathStringComparison) &&
                           (f.ExtensionNoDot.Equals("yaml", FileSystemDefinition.PathStringComparison) ||
                            f.ExtensionNoDot.Equals("yml", FileSystemDefinition.PathStringComparison)));

    if (composeYamlFile != null)
      return composeYamlFile;

    return solutionDirectory
      .GetChildFiles($"{DockerComposeFileName}.*")
      .FirstOrDefault(f => f.NameWithoutExtension.Equals(DockerComposeFileName, FileSystemDefinition.PathStringComparison) &&
                           (f.ExtensionNoDot.Equals("yaml", FileSystemDefinition.PathStringComparison) ||
                            f.ExtensionNoDot.Equals("yml", FileSystemDefinition.PathStringComparison)));
  }

  private void GenerateNewComposeFile(ISolution solution, IProject project, DockerProjectType? projectType,
    VirtualFileSystemPath composeFilePath, VirtualFileSystemPath dockerfilePath)
  {
    using (project.Locks.UsingReadLock())
    {
      // Both the compose file path and the solution must be made writable, because the solution
      // may gain a new folder and file entry; if that fails, nothing is written.
      var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
      ensureWritableCollection.AddPath(composeFilePath);
      ensureWritableCollection.AddSolution(solution);
      using (var ensureWritableCookie = ensureWritableCollection.CreateCookie())
      {
        if (ensureWritableCookie.EnsureWritableResult != EnsureWritableResult.OK)
          return;
      }

      var dockerComposeContent =
        DockerComposeContentGenerator.GenerateContentForNewFile(project, projectType, dockerfilePath,
          solution.SolutionDirectory);
      // Writes the whole generated text; the file was just found absent, so there is nothing to
      // merge.
      composeFilePath.WriteAllText(dockerComposeContent);

      // Looks for an existing solution folder holding solution items; the null result is handled
      // by creating one below.
      var solutionFolder = solution.GetProjectsByName(SolutionDefinitionConstants.SolutionItemsProject)
        .Where(x => x.IsSolutionFolder()).SingleItem();

      if (solutionFolder == null)
      {
        IProjectMark? projectMark = null;
        // The folder is added through the solution host inside a solution modification. The mark
        // is captured here and resolved to a project afterwards.
        solution.InvokeSolutionModification(() =>
        {
          var solutionHost = project.GetSolution().ProjectsHostContainer().GetComponent<ISolutionHost>();
          projectMark = solutionHost.AddProject(new ProjectDefinitionDescriptor(
            SolutionDefinitionConstants.SolutionItemsProject, "Solution Items", Guid.NewGuid(),
            SolutionFolderDefinition.TypeGuid, EmptyList<ProjectConfigurationAndPlatform>.Instance), null);
        });

        solutionFolder = solution.GetProjectByMark(projectMark);
      }

      // If the folder still cannot be resolved, the compose file stays on disk but is not added to
      // the solution.
      if (solutionFolder == null)
        return;

      // The transaction defaults to Commit, so adding the file is applied when the cookie is
      // disposed.
      using (project.Locks.UsingWriteLock())
      using (var transactionCookie =
             solution.CreateTransactionCookie(DefaultAction.Commit, myInitializeDockerComposeSupportCommandName))
      {
        transactionCookie.AddFile(solutionFolder, composeFilePath);
      }
    }
  }

  /// <summary>
  /// Only the compose file needs to be writable here, since the solution structure is not changed.
  /// The services already declared in the file are read and passed to the generator. The generated
  /// text is then appended to the end of the file, leaving the existing content untouched.
  /// </summary>
  private void UpdateExistingComposeFile(ISolution solution, IProject project, DockerProjectType? projectType,
    VirtualFileSystemPath composeFilePath, VirtualFileSystemPath dockerfilePath)
  {
    using (project.Locks.UsingReadLock())
    {
      var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
      ensureWritableCollection.AddPath(composeFilePath);
      using (var ensureWritableCookie = ensureWritableCollection.CreateCookie())
      {
        if (ensureWritableCookie.EnsureWritableResult != EnsureWritableResult.OK)
          return;
      }

      var services = myDockerComposeFileService.GetServices(composeFilePath);

      var serviceComposeContent =
        DockerComposeContentGenerator.GenerateContentForExistingFile(project, projectType, dockerfilePath,
          solution.SolutionDirectory, services);

      // Opens the file in append mode while denying other writers until the appended text is
      // flushed.
      using (var writer = composeFilePath.OpenFileForAppendDenyWrite())
      {
        writer.StreamWriter(writer => writer.Write(serviceComposeContent));
      }
    }
  }
}
