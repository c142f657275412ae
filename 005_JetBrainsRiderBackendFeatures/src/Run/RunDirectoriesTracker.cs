/*
 * Keeps a named global section of the solution file in step with the *.xml files found in the run
 * configuration folders the frontend reports. It also sends that section back to the frontend as a
 * list of absolute paths. After PSI files load, each absolute folder in the protocol collection is
 * synced once under a read lock and then watched, and each change resyncs it. Without a solution
 * definition nothing is wired up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Run;

[SolutionComponent]
public class RunDirectoriesTracker
{
  private readonly ISolution mySolution;
  /// <summary>
  /// Null when the solution mark is not a SolutionMark; the constructor then returns before
  /// subscribing to anything, so the other methods never see it null.
  /// </summary>
  private readonly SolutionDefinition mySolutionDefinition;

  private const string SHARED_RUN_CONFIGURATIONS_SOLUTION_FOLDER_NAME = "RiderSharedRunConfigurations";

  public RunDirectoriesTracker(Lifetime lifetime,
    ISolution solution, ISolutionLoadTasksScheduler solutionLoadTasksScheduler, IFileSystemTracker tracker)
  {
    mySolution = solution;

    mySolutionDefinition = solution.GetSolutionMark().As<SolutionMark>()?.Definition;
    if (mySolutionDefinition == null)
      return;
      
    solutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask("Sync run directories",
      SolutionLoadTaskKinds.PsiFilesLoaded,
      () =>
      {
        solution.GetProtocolSolution().GetRunnableProjectsModel().RunConfigurationFolders.View(lifetime, (context, index, path) =>
        {
          var directory = VirtualFileSystemPath.TryParse(path, InteractionContext.SolutionContext);
          if (!directory.IsAbsolute)
            return;
        
          using (mySolution.Locks.UsingReadLock())
            SyncDirectory(directory);
          // The watch is bound to the lifetime of this collection entry, so removing the folder
          // from the collection stops it; includeSubTree false limits notifications to the
          // folder's direct children.
          tracker.AdviseDirectoryChanges(context, directory, includeSubTree: false, OnChangeAction);
        });
      }));
    // Publishes whatever the solution file already lists, before the load task has run.
    SyncModel();
  }

  private void OnChangeAction([NotNull] FileSystemChangeDelta delta)
  {
    mySolution.Locks.ExecuteOrQueueReadLock("Update shared run configurations model", () => SyncDirectory(delta.NewPath));
  }

  private void SyncDirectory([NotNull] VirtualFileSystemPath directory)
  {
    // A change delta whose new path is not an existing directory ends here and leaves the section
    // untouched.
    if (directory.Exists != FileSystemPath.Existence.Directory)
      return;

    IList<VirtualFileSystemPath> desiredFiles = directory.GetChildFiles("*.xml");
      
    var targetSection = mySolutionDefinition.GetGlobalSections(SHARED_RUN_CONFIGURATIONS_SOLUTION_FOLDER_NAME).FirstOrDefault();
    // The section is created only when there is something to list, because with no section and no
    // files there is nothing to reconcile.
    if (targetSection == null && desiredFiles.Any())
      targetSection =
        mySolutionDefinition.GetOrCreateGlobalSection(SHARED_RUN_CONFIGURATIONS_SOLUTION_FOLDER_NAME, "postSolution");
    if (targetSection == null)
      return;
      
    var actualFiles = new Dictionary<VirtualFileSystemPath, PropertyDefinition>();
    foreach (var property in targetSection.GetProperties("File"))
    {
      try
      {
        var file = VirtualFileSystemPath.ParseRelativelyTo(property.PropertyValue, mySolution.SolutionDirectory);
        // Entries outside this folder belong to other tracked folders and are left alone. A parse
        // failure, or a duplicate path that makes Add throw, is logged and skipped, so that entry
        // is neither matched nor removed.
        if (!directory.IsPrefixOf(file))
          continue;
        actualFiles.Add(file, property);
      }
      catch (Exception e)
      {
        Logger.GetLogger<RunDirectoriesTracker>().Error(e);
      }
    }

    // Matched entries are taken out of the dictionary, so the entries left over are those whose
    // file is gone. Example: the folder holds a.xml and b.xml and the section lists a.xml and
    // c.xml; b.xml is added relative to the solution directory, c.xml is removed and a.xml stays.
    foreach (var file in desiredFiles)
    {
      if (!actualFiles.Remove(file))
        targetSection.AddProperty("File", file.TryMakeRelativeTo(mySolution.SolutionDirectory).FullPath);
    }

    foreach (var value in actualFiles.Values)
      targetSection.RemoveProperty(value);

    // The solution is persisted and the model republished on every sync, even when nothing
    // changed.
    mySolution.ProjectsHostContainer().GetComponent<SolutionHost>().Persist();
    SyncModel();
  }
    
  private void SyncModel()
  {
    var targetSection = mySolutionDefinition.GetGlobalSections(SHARED_RUN_CONFIGURATIONS_SOLUTION_FOLDER_NAME).FirstOrDefault();
    // Without the section the frontend list is not touched, so any earlier value stays.
    if (targetSection == null)
      return;

    List<string> files = [];
    foreach (var property in targetSection.GetProperties("File"))
    {
      try
      {
        var file = VirtualFileSystemPath.ParseRelativelyTo(property.PropertyValue, mySolution.SolutionDirectory);
        // Entries that do not resolve to an absolute path are dropped, so the frontend receives
        // full paths only.
        if (file.IsAbsolute)
          files.Add(file.FullPath);
      }
      catch (Exception e)
      {
        Logger.GetLogger<RunDirectoriesTracker>().Error(e);
      }
    }

    mySolution.GetProtocolSolution().GetRunnableProjectsModel().RunConfigurationFiles.Set(files);
  }
}
