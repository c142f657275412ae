/*
 * Creates a runnable single-file C# app next to a selected solution-explorer node. A request is
 * dispatched by node kind to a handler that builds "<name>.cs" under the node's directory. It
 * refuses to overwrite an existing file, checks writability under a read lock, then writes under a
 * write lock and registers the file in the project model where the node kind allows. Results carry
 * the new file's path and its folder depth relative to the solution file's directory. A null
 * result means nothing was created.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.FileTemplates
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class FileBasedAppFileTemplateHandler
  {
    private readonly ISolution mySolution;

    /// <summary>
    /// The shebang line lets the generated file be run directly through the dotnet host, followed
    /// by a minimal hello-world statement.
    /// </summary>
    private const string MyFileContent = "#!/usr/bin/env dotnet\n\nConsole.WriteLine(\"Hello, world!\");";

    public FileBasedAppFileTemplateHandler(ISolution mySolution)
    {
      this.mySolution = mySolution;
    }

    /// <summary>
    /// Only solution root, physical solution folder and external folder entities are handled. For
    /// any other entity the method returns a null Task itself, not a task whose result is null.
    /// </summary>
    [ItemCanBeNull]
    public Task<RdFileBasedAppCreated> CreateSingleRunFileFromSolutionHandlerAsync(Lifetime lifetime,
      RdProjectModelEntity projectModelEntity)
    {
      if (projectModelEntity is RdSolutionRootEntity solutionRootEntity)
        return HandleSolutionRootEntityAsync(lifetime, solutionRootEntity);

      if (projectModelEntity is RdPhysicalSolutionFolderEntity rdPhysicalSolutionFolderEntity)
        return HandleSolutionFolderEntityAsync(lifetime, rdPhysicalSolutionFolderEntity);

      if (projectModelEntity is RdExternalFolderEntity rdExternalFolderEntity)
        return HandleExternalFolderEntityAsync(lifetime, rdExternalFolderEntity);

      return null;
    }

    [ItemCanBeNull]
    private async Task<RdFileBasedAppCreated> HandleSolutionRootEntityAsync(Lifetime lifetime,
      RdSolutionRootEntity solutionRootEntity)
    {
      // The file is named after the root entity and placed in the solution directory; for root
      // "App" it becomes <solution dir>/App.cs.
      VirtualFileSystemPath filePath = mySolution.SolutionDirectory.Combine(solutionRootEntity.Name + ".cs");

      // An existing file is never overwritten; the request simply yields null.
      if (filePath.ExistsFile)
        return null;

      RdPath rdFileLocation = await GenerateFileAndAddToSolutionItems(lifetime, filePath, MyFileContent);

      // Depth is computed even when generation failed, but it is discarded in that case.
      var folderLevel = GetFolderLevel(filePath);

      return rdFileLocation is null ? null : new RdFileBasedAppCreated(rdFileLocation, folderLevel);
    }

    [ItemCanBeNull]
    private async Task<RdFileBasedAppCreated> HandleSolutionFolderEntityAsync(Lifetime lifetime,
      RdPhysicalSolutionFolderEntity projectModelEntity)
    {
      // Unlike the root case, the file goes inside the folder's own directory and takes the
      // folder's name.
      var parentPath = projectModelEntity.Path.FromRd();
      VirtualFileSystemPath filePath = parentPath.Combine(projectModelEntity.Name + ".cs");
      if (filePath.ExistsFile)
        return null;

      RdPath rdFileLocation = await GenerateFileAndAddToSolutionFolder(lifetime, filePath);

      var folderLevel = GetFolderLevel(filePath);

      return rdFileLocation is null ? null : new RdFileBasedAppCreated(rdFileLocation, folderLevel);
    }

    [ItemCanBeNull]
    private async Task<RdFileBasedAppCreated> HandleExternalFolderEntityAsync(Lifetime lifetime,
      RdExternalFolderEntity projectModelEntity)
    {
      var parentPath = projectModelEntity.Path.FromRd();
      VirtualFileSystemPath filePath = parentPath.Combine(projectModelEntity.Name + ".cs");
      if (filePath.ExistsFile)
        return null;

      // External folders only receive the file on disk; nothing is added to the project model.
      RdPath rdFileLocation = await GenerateFileAndAddToExternalFolder(lifetime, filePath);

      var folderLevel = GetFolderLevel(filePath);

      return rdFileLocation is null ? null : new RdFileBasedAppCreated(rdFileLocation, folderLevel);
    }

    [ItemCanBeNull]
    private async Task<RdPath> GenerateFileAndAddToExternalFolder(Lifetime lifetime,
      VirtualFileSystemPath filePath)
    {
      // The writability check runs first, so a read-only location or solution leaves the disk
      // untouched.
      if (!await ShouldGenerateFile(lifetime, filePath))
        return null;

      var success = await ShellLifetimes.StartMainWriteAsync(lifetime, () =>
      {
        filePath.WriteAllText(MyFileContent);

        return Task.FromResult(true);
      });

      return success ? filePath.ToRd() : null;
    }

    [ItemCanBeNull]
    private async Task<RdPath> GenerateFileAndAddToSolutionFolder(Lifetime lifetime,
      VirtualFileSystemPath filePath)
    {
      if (!await ShouldGenerateFile(lifetime, filePath))
        return null;

      var success = await ShellLifetimes.StartMainWriteAsync(lifetime, () =>
      {
        // The solution folder is looked up by the name of the file's parent directory. It is
        // resolved before writing, so when no such folder exists no file is left behind.
        var solutionFolderProject = GetProjectFolderByName(filePath.Parent.Name);
        if (solutionFolderProject is null)
          return Task.FromResult(false);

        filePath.WriteAllText(MyFileContent);

        using IProjectModelTransactionCookie projectModelTransactionCookie =
          this.mySolution.CreateTransactionCookie(DefaultAction.Commit, "Create file based app template");
        // The transaction commits by default when the cookie is disposed at the end of the lambda,
        // after the file already exists on disk.
        projectModelTransactionCookie.AddFile(solutionFolderProject, filePath);

        return Task.FromResult(true);
      });

      return success ? filePath.ToRd() : null;
    }

    [ItemCanBeNull]
    private async Task<RdPath> GenerateFileAndAddToSolutionItems(Lifetime lifetime,
      VirtualFileSystemPath fileLocation, string fileContent)
    {
      if (!await ShouldGenerateFile(lifetime, fileLocation))
        return null;

      var success = await ShellLifetimes.StartMainWriteAsync(lifetime, () =>
      {
        // Root-level files are filed under the Solution Items folder, which is created here if it
        // is missing.
        var solutionFolderProject = GetOrCreateSolutionItemsFolder();
        if (solutionFolderProject is null)
          return Task.FromResult(false);

        fileLocation.WriteAllText(fileContent);

        using IProjectModelTransactionCookie projectModelTransactionCookie =
          this.mySolution.CreateTransactionCookie(DefaultAction.Commit, "Create file based app template");
        projectModelTransactionCookie.AddFile(solutionFolderProject, fileLocation);

        return Task.FromResult(true);
      });

      return success ? fileLocation.ToRd() : null;
    }

    /// <summary>
    /// Runs under a read lock and asks for both the target path and the solution to be made
    /// writable. Only a SUCCESS result allows generation; the cookie is disposed before the result
    /// is returned.
    /// </summary>
    private Task<bool> ShouldGenerateFile(Lifetime lifetime, VirtualFileSystemPath fileLocation)
    {
      return ShellLifetimes.StartMainReadAsync(lifetime, () =>
      {
        var ensureWritableArtifactsCollection = mySolution.GetComponent<IEnsureWritableHandler>().CreateCollection();
        ensureWritableArtifactsCollection.AddPath(fileLocation);
        ensureWritableArtifactsCollection.AddSolution(mySolution);
        using var cookie = ensureWritableArtifactsCollection.CreateCookie();
        return Task.FromResult(cookie.EnsureWritableResult == EnsureWritableResult.SUCCESS);
      });
    }

    /// <summary>
    /// Only solution folders are considered, so a real project that shares the name is ignored.
    /// </summary>
    [CanBeNull]
    private IProject GetProjectFolderByName(string name) =>
      mySolution.GetProjectsByName(name).Where(x => x.IsSolutionFolder()).SingleItem();

    [CanBeNull]
    private IProject GetOrCreateSolutionItemsFolder()
    {
      var project = GetProjectFolderByName(SolutionDefinitionConstants.SolutionItemsProject);
      if (project != null)
        return project;

      // The mark is assigned inside the modification callback and then resolved to the new folder
      // project; it stays null only if the callback never ran.
      IProjectMark projectMark = null;
      mySolution.InvokeSolutionModification(() =>
      {
        // The folder is registered with a fresh GUID, the solution folder type GUID and no
        // configurations.
        projectMark = mySolution.ProjectsHostContainer().GetComponent<ISolutionHost>().AddProject(
          new ProjectDefinitionDescriptor(SolutionDefinitionConstants.SolutionItemsProject, "Solution Items",
            Guid.NewGuid(),
            SolutionFolderDefinition.TypeGuid, EmptyList<ProjectConfigurationAndPlatform>.Instance), null);
      });

      project = mySolution.GetProjectByMark(projectMark);
      return project;
    }

    /// <summary>
    /// Returns -1 when the file lies outside the solution file's directory, 0 when it sits directly
    /// in that directory, and otherwise the number of directory components between them.
    /// </summary>
    private int GetFolderLevel(VirtualFileSystemPath filePath)
    {
      var solutionFolder = mySolution.SolutionFilePath.Parent;

      if (!solutionFolder.IsPrefixOf(filePath))
        return -1;

      // Example: for solution /s/a.sln and file /s/x/y/App.cs the relative parent path is x/y,
      // giving 2.
      return solutionFolder.Equals(filePath.Parent)
        ? 0
        : filePath.Parent.MakeRelativeTo(solutionFolder).Components.Count();
    }
  }
}
