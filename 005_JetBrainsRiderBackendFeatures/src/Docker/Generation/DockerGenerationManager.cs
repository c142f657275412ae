/*
 * Adds Docker and Docker Compose support to a project by writing a Dockerfile and .dockerignore,
 * recording the target OS as an MSBuild property, and creating or appending to a compose file in
 * the solution directory. Afterwards it notifies the frontend through the solution's Docker
 * protocol model. EnableDockerCompose first calls EnableDocker when the project has no Dockerfile
 * item yet; otherwise it searches the project directory on disk for one. Each writing path asks
 * IEnsureWritableHandler to make its targets writable and returns silently if that fails. Files
 * are registered in the project model through a transaction cookie that commits on dispose, taken
 * under the project write lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Extension;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions.Extensions;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  [ShellComponent]
  public class DockerGenerationManager
  {
    /// <summary>
    /// Compared against the file name without extension, so the lookup can accept both the .yaml
    /// and .yml spellings.
    /// </summary>
    private const string ComposeFileName = "compose";
    private const string DockerComposeFileName = "docker-compose";
    /// <summary>
    /// Used both as the name of the generated file and as the name searched for in project items
    /// and on disk.
    /// </summary>
    private const string DockerFileName = "Dockerfile";
    private const string DockerIgnoreFileName = ".dockerignore";

    private readonly ILogger myLogger;
    private readonly DockerComposeFileService myDockerComposeFileService;
    /// <summary>
    /// Both command names are read from the resources once per instance and later used as titles
    /// for the transactions that add files.
    /// </summary>
    private readonly string myInitializeDockerComposeSupportCommandName = Strings.InitializeDockerComposeSupport_Text;
    private readonly string myInitializeDockerSupportCommandName = Strings.InitializeDockerSupport_Text;

    public DockerGenerationManager(ILogger logger, DockerComposeFileService dockerComposeFileService)
    {
      myLogger = logger;
      myDockerComposeFileService = dockerComposeFileService;
    }
     
    /// <summary>
    /// The answer depends only on whether project.TryGet() returns a non-null value, read under the
    /// project read lock; an existing Dockerfile does not block compose support.
    /// </summary>
    public bool CanEnableDockerComposeSupport([NotNull] IProject project)
    {
      using (project.Locks.UsingReadLock())
        return project.TryGet() is not null;
    }
    
    /// <summary>
    /// With checkDockerFileExists true (the default), the result is also false whenever any project
    /// item anywhere below the project is named Dockerfile. Passing false checks only the TryGet
    /// condition.
    /// </summary>
    public bool CanEnableDockerSupport([NotNull] IProject project, bool checkDockerFileExists = true)
    {
      using (project.Locks.UsingReadLock())
      {
        var isDockerAvailable = project.TryGet() is not null;
        return !checkDockerFileExists
          ? isDockerAvailable
          : isDockerAvailable && project.GetSubItemsRecursively(DockerFileName).IsEmpty();
      }
    }
    
    /// <summary>
    /// Makes sure a Dockerfile exists, then either creates a new compose file or appends a service
    /// to the one found, and reports which of the two happened together with the path and openFile.
    /// </summary>
    public void EnableDockerCompose([NotNull] IProject project, DockerTargetPlatform targetPlatform, bool openFile = false)
    {
      if (!CanEnableDockerComposeSupport(project))
      {
        myLogger.Error($"Can not enable Docker Compose support in project {project.Name}");
        return;
      }

      VirtualFileSystemPath dockerfilePath;
      // True here means no Dockerfile item exists yet, so one is generated at the project root;
      // otherwise the first Dockerfile found recursively on disk under the project directory is
      // used.
      if (CanEnableDockerSupport(project))
      {
        EnableDocker(project, targetPlatform);
        dockerfilePath = project.Location.Combine(DockerFileName);
      }
      else
        dockerfilePath = GetDockerfilePath(project.Location);

      // Only the disk search can produce null, when the project directory holds no file named
      // Dockerfile.
      if (dockerfilePath == null)
      {
        myLogger.Error($"Cannot find Docker for project {project.Name}");
        return;
      }
      
      var solution = project.GetSolution();
      
      var dockerModel = solution.GetProtocolSolution().GetDockerModel();
      // Whether an existing compose file is found decides between creating a file and appending to
      // it, and also whether the frontend receives DockerComposeCreated or DockerComposeUpdated.
      var composeFilePath = GetComposeFilePath(solution.SolutionDirectory);
      if (composeFilePath == null)
      {
        // Generate new docker-compose file          
        composeFilePath = solution.SolutionDirectory.Combine("docker-compose.yml");
        GenerateNewComposeFile(solution, project, composeFilePath, dockerfilePath);
        dockerModel.DockerComposeCreated(
          new RdDockerComposeProperties(
            composeFilePath.FullPath,
            openFile));
      }
      else
      {
        UpdateExistingComposeFile(solution, project, composeFilePath, dockerfilePath);
        dockerModel.DockerComposeUpdated(
          new RdDockerComposeProperties(
            composeFilePath.FullPath,
            openFile));
      }
    }
    
    [CanBeNull]
    private static VirtualFileSystemPath GetDockerfilePath(VirtualFileSystemPath projectDirectory)
    {
      // With several Dockerfiles in subdirectories, only the first entry returned by GetChildFiles
      // is used.
      var dockerfiles = projectDirectory.GetChildFiles(DockerFileName, PathSearchFlags.RecurseIntoSubdirectories);
      return dockerfiles.FirstOrDefault();
    }
    
    [CanBeNull]
    private static VirtualFileSystemPath GetComposeFilePath(VirtualFileSystemPath solutionDirectory)
    {
      // The search does not descend into subdirectories. The glob results are filtered to an
      // exact, case-insensitive name with a yaml or yml extension. For example, Compose.YML
      // matches, while compose.override.yml (name without extension "compose.override") and
      // compose.json are rejected.
      var allComposeFiles = solutionDirectory
        .GetChildFiles("compose.*");
      
      var files = allComposeFiles
        .FirstOrDefault(f => f.NameWithoutExtension.Equals(ComposeFileName, StringComparison.OrdinalIgnoreCase) &&
                    (f.ExtensionNoDot.Equals("yaml", StringComparison.OrdinalIgnoreCase) ||
                     f.ExtensionNoDot.Equals("yml", StringComparison.OrdinalIgnoreCase)));
      // When both kinds exist, a compose.yaml or compose.yml file takes precedence over
      // docker-compose.*.
      if (files != null)
        return files;
      
      allComposeFiles = solutionDirectory
        .GetChildFiles("docker-compose.*");
      
      return allComposeFiles
        .FirstOrDefault(f => f.NameWithoutExtension.Equals(DockerComposeFileName, StringComparison.OrdinalIgnoreCase) &&
                             (f.ExtensionNoDot.Equals("yaml", StringComparison.OrdinalIgnoreCase) ||
                              f.ExtensionNoDot.Equals("yml", StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// Writes generated compose content to a new file and adds it to the solution-items solution
    /// folder, creating that folder when it is absent.
    /// </summary>
    private void GenerateNewComposeFile(
      ISolution solution,
      [NotNull] IProject project, 
      VirtualFileSystemPath composeFilePath,
      VirtualFileSystemPath dockerfilePath)
    {
      using (project.Locks.UsingReadLock())
      {
        var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
        ensureWritableCollection.AddPath(composeFilePath);
        // Add the entire solution, in case we need to create the solution items project 
        ensureWritableCollection.AddSolution(solution);
        
        // The cookie is disposed right after the check. If the files cannot be made writable,
        // nothing is written.
        using (var cookie = ensureWritableCollection.CreateCookie())
        {
          if (cookie.EnsureWritableResult != EnsureWritableResult.SUCCESS)
          {
            return;
          }
        }
        
        var dockerComposeFileContent =
          DockerComposeFileGenerator.CreateDockerComposeFile(solution, project, dockerfilePath);
        // The file is written directly to disk before the solution model is touched.
        composeFilePath.WriteAllText(dockerComposeFileContent);
        
        // Looks for a project named SolutionItemsProject that is also a solution folder.
        var solutionItemsProject = solution.GetProjectsByName(SolutionDefinitionConstants.SolutionItemsProject)
          .Where(x => x.IsSolutionFolder())
          .SingleItem();
        if (solutionItemsProject == null)
        {
          // No solution items folder yet. Create one.
          IProjectMark? projectMark = null;
          // The folder is added through the solution host with a fresh GUID and no configurations.
          // projectMark is assigned inside this lambda and resolved to a project right after the
          // call.
          solution.InvokeSolutionModification(() =>
          {
            var solutionHost = solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
            projectMark = solutionHost.AddProject(new ProjectDefinitionDescriptor(
              SolutionDefinitionConstants.SolutionItemsProject, 
              "Solution Items", 
              Guid.NewGuid(), 
              SolutionFolderDefinition.TypeGuid,
              EmptyList<ProjectConfigurationAndPlatform>.Instance), null);
          });
          solutionItemsProject = solution.GetProjectByMark(projectMark);
        }
        
        // If the folder still cannot be resolved, the compose file stays on disk but is not added
        // to the solution.
        if (solutionItemsProject == null)
          return;

        using (project.Locks.UsingWriteLock())
        {
          using var _ = solution.CreateTransactionCookie(DefaultAction.Commit, myInitializeDockerComposeSupportCommandName);
          // The transaction commits on dispose, adding the compose file under the solution folder
          // and titling the change with the compose command name.
          _.AddFile(solutionItemsProject, composeFilePath);
        }
      }
    }

    /// <summary>
    /// Only the compose file needs to be writable here, because nothing is added to the solution
    /// model.
    /// </summary>
    private void UpdateExistingComposeFile(
      ISolution solution, 
      [NotNull] IProject project,
      VirtualFileSystemPath composeFilePath,
      VirtualFileSystemPath dockerfilePath)
    {
      using (project.Locks.UsingReadLock())
      {
        var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
        ensureWritableCollection.AddPath(composeFilePath);
        using (var cookie = ensureWritableCollection.CreateCookie())
        {
          if (cookie.EnsureWritableResult != EnsureWritableResult.SUCCESS)
          {
            return;
          }
        }

        // The services already present in the compose file are passed to the generator together
        // with the Dockerfile path.
        var services = myDockerComposeFileService.GetServices(composeFilePath);
        var serviceComposeContent = DockerComposeFileGenerator.UpdateDockerComposeFileForService(solution, project,
          dockerfilePath, services);
        // The generated text is appended to the end of the file; existing content is not
        // rewritten.
        using (var fileStream = composeFilePath.OpenFileForAppendDenyWrite())
        {
          fileStream.StreamWriter(writer => { writer.Write(serviceComposeContent); });
        }
      }
    }

    /// <summary>
    /// Writes a generated Dockerfile at the project root and a .dockerignore in the solution
    /// directory, stores the target OS, and then reports the Dockerfile's run properties to the
    /// frontend.
    /// </summary>
    public void EnableDocker([NotNull] IProject project, DockerTargetPlatform targetPlatform, bool openFile = false)
    {
      if (!CanEnableDockerSupport(project))
      {
        myLogger.Error($"Can not enable docker support in project {project.Name}");
        return;
      }

      var dockerfilePath = project.Location.Combine(DockerFileName);
      var dockerfileContent = ConsoleDockerFileGenerator.CreateDockerFile(project, targetPlatform);

      var solutionPath = project.GetSolution().SolutionDirectory;
      var dockerIgnorePath = solutionPath.Combine(DockerIgnoreFileName);
      // The .dockerignore text comes from the embedded resource DockerIgnoreTemplate.txt.
      var dockerIgnoreContent = ResourceUtil.ReadResourceText("DockerIgnoreTemplate.txt");
      
      using (project.Locks.UsingWriteLock())
      {
        var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
        // The project itself is made writable as well, because both files are added to it.
        ensureWritableCollection.AddProject(project);
        ensureWritableCollection.AddPaths(new[] {dockerfilePath, dockerIgnorePath});
        using (var cookie = ensureWritableCollection.CreateCookie())
        {
          if (cookie.EnsureWritableResult != EnsureWritableResult.SUCCESS)
            return;
        }

        using (var _ = project.GetSolution().CreateTransactionCookie(DefaultAction.Commit, myInitializeDockerSupportCommandName))
        {
          dockerfilePath.WriteAllText(dockerfileContent);
          // An existing .dockerignore is left untouched, but it is still added to the project
          // below.
          if (!dockerIgnorePath.ExistsFile)
            dockerIgnorePath.WriteAllText(dockerIgnoreContent);
          
          _.AddFile(project, dockerfilePath);
          _.AddFile(project, dockerIgnorePath);
        }
      }
      
      // This runs after the write lock and the transaction are released. It is reached only when
      // the writable check succeeded.
      SetupProjectProperties(project, targetPlatform);

      var dockerModel = project.GetSolution().GetProtocolSolution().GetDockerModel();
      var dockerfileProjectProperties = GetDockerfileProjectProperties(project, dockerfilePath, solutionPath, openFile);
      dockerModel.DockerfileCreated(dockerfileProjectProperties);
    }


    /// <summary>
    /// Stores DockerDefaultTargetOS, set to the enum name of targetPlatform, into the project
    /// through the MSBuild project host. It is skipped silently when the project has no mark or its
    /// host is not an MsBuildProjectHost.
    /// </summary>
    private void SetupProjectProperties([NotNull] IProject project, DockerTargetPlatform targetPlatform)
    {
      var projectMark = project.GetProjectMark();
      if (projectMark == null)
        return;

      var projectHost = project.GetSolution().ProjectsHostContainer().GetComponent<ISolutionHost>()
        .GetProjectHost(projectMark) as MsBuildProjectHost;
      if (projectHost == null)
        return;

      // save the default target OS to be used when building the project 
      var saveProperties = new List<JetBrains.Platform.MsBuildHost.Models.RdSaveProperty>
      {
        MsBuildModelHelper.CreateSimpleSaveProperty("DockerDefaultTargetOS", targetPlatform.ToString())
      };
      projectHost.SaveProperties(projectMark, saveProperties);
    }
    
    private static RdDockerfileProjectProperties GetDockerfileProjectProperties(
      [NotNull] IProject project, 
      VirtualFileSystemPath dockerfilePath, 
      VirtualFileSystemPath solutionPath, 
      bool openFile)
    {     
      // Each value is read as a requested MSBuild property of the project.
      var context = project.GetUniqueRequestedProjectProperty("DockerfileContext");
      var developmentMode = project.GetUniqueRequestedProjectProperty("ContainerDevelopmentMode");
      var buildArguments = project.GetUniqueRequestedProjectProperty("DockerfileBuildArguments");
      var runArguments = project.GetUniqueRequestedProjectProperty("DockerfileRunArguments");
      var tag = project.GetUniqueRequestedProjectProperty("DockerfileTag");
      // The container name is the project name with invalid symbols removed; it also serves as the
      // tag when DockerfileTag is empty.
      var containerName = DockerNameUtil.RemoveInvalidSymbols(project.Name);
        
      return new RdDockerfileProjectProperties(
        dockerfilePath.FullPath,
        string.IsNullOrEmpty(context) ? solutionPath.FullPath : context,
        developmentMode,
        buildArguments,
        runArguments,
        string.IsNullOrEmpty(tag) ? containerName : tag,
        containerName,
        openFile);
    }
  }
}
