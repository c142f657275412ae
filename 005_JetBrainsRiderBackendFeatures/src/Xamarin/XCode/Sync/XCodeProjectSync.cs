/*
 * Mirrors an Apple-targeted .NET project into a generated Xcode project folder, then detects edits
 * made on the Xcode side so they can be synced back. The constructor runs the whole export at
 * once. It resolves NSObject types, copies content files under RootDirectory, writes a header and
 * source file per user type, and writes project.pbxproj, recording modification times for the
 * copied content, the headers and the project file. ImportFromXCode compares current file times
 * against those recorded stamps and registers jobs on the session for changed, created or removed
 * files. It also advances the stamps so the same edit is not queued twice.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Solutions;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.CodeGeneration;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Models;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  public class XCodeProjectSync
  {
    /// <summary>
    /// Links each Xcode-side copy to its .NET project file location; filled during export and
    /// extended when import finds a new content file.
    /// </summary>
    [NotNull] private readonly XcodeToDotnetFilesMap myPathMap;
    [NotNull] private readonly IProjectFolder myContentRootFolder;
    [NotNull] private AppleProjectInfo ProjectInfo { get; }
    [NotNull] private XCodeOutput Output { get; }
    [CanBeNull] private NSObjectTypeContainer? Container { get; set; }
    /// <summary>
    /// Last-seen modification time per Xcode path; a path never recorded reads as default DateTime,
    /// which the header check treats as new.
    /// </summary>
    [NotNull] private readonly Dictionary<VirtualFileSystemPath, DateTime> myXCodePathStamps = new();
    /// <summary>
    /// Only user types whose header and source were written without error are added; the dictionary
    /// is handed to every context CreateContext builds.
    /// </summary>
    [NotNull] private readonly Dictionary<CliTypeName, NSObjectUserType> myUserTypes = new();

    /// <summary>
    /// The target framework must be an Apple one that the project actually has. The path map and
    /// content root must be set before ExportToXCode runs, because export reads both.
    /// </summary>
    public XCodeProjectSync([NotNull] IProject project,
      [NotNull] TargetFrameworkId targetFrameworkId, [NotNull] VirtualFileSystemPath rootDirectory,
      [NotNull] XCodeOutput output, [NotNull] IProgressIndicator pi)
    {
      Assertion.Assert(targetFrameworkId.IsXamarinMacios, "targetFrameworkId.IsXamarinMacios");
      Assertion.Assert(project.TargetFrameworkIds.Contains(targetFrameworkId), "project.TargetFrameworkIds.Contains(targetFrameworkId)");
      Project = project;
      TargetFramework = targetFrameworkId;
      ProjectInfo = project.GetComponent<AppleProjectInfoProvider>().GetAppleProjectInfo(project, targetFrameworkId);
      RootDirectory = rootDirectory;
      Output = output;
      myPathMap = new XcodeToDotnetFilesMap(rootDirectory);
      myContentRootFolder = CalculateContentRootFolder();
      ExportToXCode(pi);
    }
    
    [NotNull] public IProject Project { get; }
    [NotNull] public TargetFrameworkId TargetFramework { get; }
    [NotNull] public VirtualFileSystemPath RootDirectory { get; }
    
    /// <summary>
    /// For a project named App the project file is RootDirectory/App.xcodeproj/project.pbxproj.
    /// </summary>
    [NotNull] public string GetXCodeProjectName() => Project.Name + ".xcodeproj";

    [NotNull]
    public VirtualFileSystemPath GetXCodeProjectDirectory() =>
      RootDirectory / GetXCodeProjectName();

    [NotNull]
    public VirtualFileSystemPath GetXCodeProjectFile() =>
      GetXCodeProjectDirectory() / "project.pbxproj";

    /// <summary>
    /// Prefers the recorded mapping; otherwise rebases the file from the content root onto
    /// RootDirectory, so contentRoot/Assets/a.png becomes RootDirectory/Assets/a.png.
    /// </summary>
    [NotNull]
    public VirtualFileSystemPath GetXCodePath([NotNull] IProjectFile projectFile) =>
      myPathMap.GetXcodePathOrNull(projectFile.Location) ?? RootDirectory / projectFile.Location.MakeRelativeTo(myContentRootFolder.Location);
    
    /// <summary>
    /// Returns null when export found no type resolver, leaving Container unset, or when the
    /// project has no source generator.
    /// </summary>
    [CanBeNull] public XCodeSyncContext? CreateContext()
    {
      if (Container == null) return null;
      var generator = Project.GetComponent<SourceFileGeneratorProvider>().Get(Project);
      if (generator == null) return null;
      return new XCodeSyncContext(Project, TargetFramework, ProjectInfo, Container, myUserTypes, generator, Output);
    }

    #region XCode Export

    private void ExportToXCode([NotNull] IProgressIndicator pi)
    {
      // Progress budget: 0.8 for the NSObject scan, then 0.1 spread over content files and 0.1
      // spread over user types.
      pi.Start(1, Strings.InitTypeSystem_Text);
      var typeResolver = NSObjectResolver.Create(Project, TargetFramework, Output);
      // Without a resolver nothing is written and Container stays null, so no sync context can be
      // created later.
      if (typeResolver == null) return;
      
      pi.TaskName = Strings.ScanningForNSObjectTypes_Text;
      var container = typeResolver.FindNSObjects(pi.CreateSubProgress(0.8));
      Container = container;
      
      Utils.EnsureExists(RootDirectory);

      pi.TaskName = Strings.CreatingProject_Text;

      var projectMark = Assertion.NotNull(Project.GetProjectMark(), "projectMark != null");
      // Scheme names come from every MSBuild configuration with spaces removed, empty names
      // dropped and duplicates merged. The active configuration for this framework picks the
      // current scheme.
      var schemes = Project.GetComponent<MsBuildProjectsConfigurationsStore>()
        .GetConfigurationsAndPlatforms(projectMark).Select(x => NormalizeConfigurationName(x.Configuration)).Where(x => x.IsNotEmpty()).Distinct().ToArray();
      var scheme = NormalizeConfigurationName(Project.ProjectProperties.ActiveConfigurations.TryGetConfiguration(TargetFramework)
        .NotNull("Project.ProjectProperties.ActiveConfigurations.TryGetConfiguration(TargetFramework)").Name);
      var xcodeProject = new XCodeProject(ProjectInfo, schemes, scheme);
      
      foreach (var framework in ProjectInfo.KnownFrameworks)
        xcodeProject.AddFramework(framework);

      pi.TaskName = Strings.SyncingContentItems_Text;
      var projectFiles = myContentRootFolder.GetAllProjectFiles().ToList();

      foreach (var projectFile in projectFiles)
      {
        pi.CurrentItemText = projectFile.Name.NON_LOCALIZABLE();
        pi.Advance(0.1 / projectFiles.Count);
        if (!projectFile.IncludeInXCodeProject(TargetFramework, ProjectInfo)) continue; 
        
        var bundlePath = Utils.GetBundlePath(projectFile, ProjectInfo);
        var xcodeFile = RootDirectory / bundlePath;
        // A failure here only warns and skips the file, leaving it out of both the map and the
        // stamps. Stamps are taken after the copy so the copy itself does not look like an Xcode
        // edit on the next import.
        try
        {
          Utils.EnsureExists(xcodeFile.Directory);
          projectFile.Location.CopyFile(xcodeFile, true);          
          xcodeProject.AddResource(bundlePath);
          myPathMap.Add(xcodeFile, projectFile.Location);
          myXCodePathStamps.Add(xcodeFile, xcodeFile.FileModificationTimeUtc);
        }
        catch (Exception x)
        {
          Output.Warning(xcodeFile, Strings.UnableToSyncContentItem__Text.Format(x.Message.NON_LOCALIZABLE()));
        }
      }
      
      pi.TaskName = Strings.SyncingTypes_Text;
      var userTypes = typeResolver.FindUserTypes(container);
      foreach (var userType in userTypes)
      {
        pi.CurrentItemText = userType.Type.CliType.FullName.NON_LOCALIZABLE(); 
        pi.Advance(0.1 / userTypes.Count);
        try
        {
          // Only the header gets a stamp, so on import only header changes are detected for types.
          NSObjectTypeInterop.Write(userType, RootDirectory, out var headerFile, out var sourceFile);
          xcodeProject.AddFileReference((RelativePath)headerFile.Name);
          xcodeProject.AddSource(sourceFile.Name);
          myUserTypes.Add(userType.Type.CliType, userType);
          myXCodePathStamps.Add(headerFile, headerFile.FileModificationTimeUtc);
        }
        catch (Exception x)
        {
          Output.Warning(userType.Type.CliType.ShortName, Strings.UnableToSyncType__Text.Format(x.Message.NON_LOCALIZABLE()));
        }
      }
      
      pi.TaskName = Strings.Writing__Text.Format(GetXCodeProjectName().NON_LOCALIZABLE());
      var pbxProjectFile = GetXCodeProjectFile();
      // Failing to write the project file is reported as an error, while failures on single
      // content files or types are only warnings.
      try
      {
        Utils.EnsureExists(GetXCodeProjectDirectory());
        Utils.Write(pbxProjectFile, xcodeProject.Write);
        myXCodePathStamps.Add(pbxProjectFile, pbxProjectFile.FileModificationTimeUtc);
      }
      catch (Exception x)
      {
        Output.Error(pbxProjectFile, Strings.UnableToSyncXcodeProject__Text.Format(x.Message.NON_LOCALIZABLE()));
      }
      
      pi.Stop();
    }

    [NotNull]
    private IProjectFolder CalculateContentRootFolder()
    {
      // For MAUI, the content root is the Platforms subfolder named after the framework's platform
      // segment. If that folder is absent, it warns and falls back to the project root, which
      // non-MAUI projects always use.
      if (Project.IsMauiProject())
      {
        var platform = TargetFramework.NuGetFramework.Platform;
        var platformFolder =  Project.GetNotLinkedSubFolder("Platforms")?.GetNotLinkedSubFolder(platform);
        if (platformFolder != null) return platformFolder;

        Output.Warning(Strings.CanNotFindPlatformProjectFolderPlatforms_Text.Format(platform.NON_LOCALIZABLE()));
      }
      return Project;
    }

    /// <summary>
    /// Only spaces are removed, so "Ad Hoc" becomes "AdHoc".
    /// </summary>
    internal static string NormalizeConfigurationName(string configuration) =>
      configuration.Replace(" ", string.Empty);
    #endregion

    #region XCode Import
    
    /// <summary>
    /// Removals are computed first, from the map as it stood before this scan adds newly created
    /// files; the directory walk follows, then the project file check.
    /// </summary>
    public void ImportFromXCode([NotNull] XCodeSyncSession session)
    {
      RemoveMissed(session);
     ImportFromXCode(RootDirectory, session);
     ImportFromXCodeProjectFile(GetXCodeProjectFile(), session);
    }
    
    private void ImportFromXCode([NotNull] VirtualFileSystemPath directory, [NotNull] XCodeSyncSession session)
    {
      foreach (var xcodeFile in directory.GetChildFiles())
      {
        if (xcodeFile.IsXCodeIgnoredFile()) continue;

        var stamp = xcodeFile.FileModificationTimeUtc;
        var registeredStamp = myXCodePathStamps.GetValueSafe(xcodeFile);
        var dotnetFile = myPathMap.GetDotnetFileOrNull(xcodeFile);
        
        if (dotnetFile != null)
        {
          // Only strictly newer times count; an equal time means unchanged.
          if (stamp > registeredStamp)
          {
            Output.Info(xcodeFile, Strings.ContentFileWasChangedAndWillBeSynced_Text);
            session.RegisterJob(new XCodeUpdateContentFileJob(xcodeFile, dotnetFile));
            if (xcodeFile.IsStoryboard())
              session.RegisterJob(new XCodeGenerateStoryboardTypesJob(xcodeFile));
            // The name is compared case-insensitively, and the patch job is given the Xcode
            // project file path in addition to the .NET file.
            if (xcodeFile.Name.Equals("Info.plist", StringComparison.OrdinalIgnoreCase))
              session.RegisterJob(new XCodePatchInfoPListJob(dotnetFile, GetXCodeProjectFile()));
            myXCodePathStamps[xcodeFile] = stamp;
          }
          else
          {
            Output.Trace(xcodeFile, Strings.FileWasNotChangedSinceLastSync_Text);
          } 
        }
        else if (xcodeFile.IsXCodeContentFile())
        {
          Output.Info(xcodeFile, Strings.ContentFileWasCreatedAndWillBeSynced_Text);
          // The new .NET location mirrors the file's path under RootDirectory, so
          // RootDirectory/Resources/x.png maps to contentRoot/Resources/x.png. Mapping and stamp
          // are recorded at once so the next scan treats the file as existing and mapped.
          var newFile = myContentRootFolder.Location / xcodeFile.MakeRelativeTo(RootDirectory);
          session.RegisterJob(new XCodeUpdateContentFileJob(xcodeFile, newFile));
          myPathMap.Add(xcodeFile, newFile);
          myXCodePathStamps[xcodeFile] = stamp;
        }
        else if (xcodeFile.IsHeaderFile())
        {
          // Headers written by export already have stamps, so only headers added in Xcode count as
          // new; both flags are computed up front, so the non-short-circuit or has no side effect.
          var isNew = registeredStamp == default;
          var isChanged = !isNew && stamp > registeredStamp;
          if (isNew | isChanged)
          {
            var message = isNew
              ? Strings.TypeFileWasCreatedAndWillBeSyncedWith_Text
              : Strings.TypeFileWasChangedAndWillBeSyncedWith_Text;
            Output.Info(xcodeFile, message);
            session.RegisterJob(new XCodeGenerateTypeJob(xcodeFile));
            myXCodePathStamps[xcodeFile] = stamp;
          }
          else
          {
            Output.Trace(xcodeFile, Strings.TypeWasNotChangedSinceLastSync_Text);
          }
        }
      }
      
      // Subdirectories are walked after the files of this directory, skipping ignored directories.
      foreach (var child in directory.GetChildDirectories())
        if (!child.IsXCodeIgnoredDirectory())
          ImportFromXCode(child, session);
    }

    private void ImportFromXCodeProjectFile([NotNull] VirtualFileSystemPath pbxProjectFile,
      [NotNull] XCodeSyncSession session)
    {
      var stamp = pbxProjectFile.FileModificationTimeUtc;
      var registeredStamp = myXCodePathStamps.GetValueSafe(pbxProjectFile);
      // When the file is no newer than its stamp, nothing is queued.
      if (stamp > registeredStamp)
      {
        Output.Info(pbxProjectFile, Strings.XCodeProjectFileWasChangedAndWillBeSynced_Text);
        session.RegisterJob(new XCodeUpdateProjectPropertiesJob(pbxProjectFile, Project, TargetFramework));
        myXCodePathStamps[pbxProjectFile] = stamp;
      }
    }

    /// <summary>
    /// Lists everything currently under RootDirectory and queues removal of the .NET counterpart
    /// for each mapped Xcode path that is no longer there.
    /// </summary>
    private void RemoveMissed([NotNull] XCodeSyncSession session)
    {
      var resultXcodeItems = RootDirectory.GetChildren(null, PathSearchFlags.RecurseIntoSubdirectories)
        .Select(d => d.GetAbsolutePath())
        .ToHashSet();
      var missedInXcode = myPathMap.XCodeFiles
        .Where(k => !resultXcodeItems.Contains(k))
        .ToList();
      if (missedInXcode.IsEmpty()) return;
      
      foreach (var xcodePath in GetRootsToRemove(missedInXcode))
      {
        var dotnetFile = myPathMap.GetDotnetFileOrNull(xcodePath);
        if (dotnetFile != null && dotnetFile.Exists != FileSystemPath.Existence.Missing) //only root file removal triggers fs events
          session.RegisterJob(new XCodeRemoveContentFileJob(dotnetFile));
      }
    }

    /// <summary>
    /// Sorts the given list in place, then keeps an item only when it is not under the most
    /// recently kept one, so [/A, /A/b, /C] yields [/A, /C].
    /// </summary>
    private List<VirtualFileSystemPath> GetRootsToRemove(List<VirtualFileSystemPath> items)
    {
      items.Sort(SortUtil.VirtualFileSystemPathComparer.Instance);
      var result = new List<VirtualFileSystemPath>();
      VirtualFileSystemPath? parent = null;
      foreach (var item in items)
        if (parent == null || !parent.IsPrefixOf(item))
        {
          result.Add(item);
          parent = item;
        }
      return result;
    }

    #endregion
  }
}
