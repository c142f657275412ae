/*
 * Bridges a project's path mapping and an editable list of web-path rows. GetPathModels reads the
 * mapping into observable PathModelElement rows, showing each real path in project-item form via
 * GetItemRealPath. ValidateRealPath checks a path typed into a row. SavePathModelChanges replaces
 * the whole mapping from the edited rows. Relative web paths are computed against the project
 * location and always use forward slashes.
 */
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.UI;
using JetBrains.MelbeTra.Psi.Paths;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using System.Collections.Generic;
using System.Linq;
using IconHostBase = JetBrains.IDE.UI.IconHostBase;

namespace JetBrains.Rider.Backend.Features.Paths
{
  /// <summary>
  /// One editable row of the path mapping; each field is an observable property so the UI can bind
  /// to it and see edits.
  /// </summary>
  public class PathModelElement
  {
    public IProperty<PathStateAction> State { get; } = new Property<PathStateAction>("State");
    public IProperty<string> WebPath { get; } = new Property<string>("WebPath");
    public IProperty<string> RealPath { get; } = new Property<string>("RealPath");

    public PathModelElement(PathStateAction state, string webPath, string realPath)
    {
      State.Value = state;
      WebPath.Value = webPath;
      RealPath.Value = realPath;
    }
  }

  [SolutionComponent]
  public class RiderPathMappingController
  {
    private readonly ISolution mySolution;
    private readonly IconHostBase myIconHost;

    /// <summary>
    /// Paths that are already relative are returned unchanged; only absolute paths are made
    /// relative to the base.
    /// </summary>
    public static string GetRelativePath(VirtualFileSystemPath basePath, VirtualFileSystemPath pathToConvert)
    {
      if (!pathToConvert.IsAbsolute)
        return pathToConvert.FullPath;
      return pathToConvert.MakeRelativeTo(basePath).FullPath;
    }

    private static string GetRelativeWebPath(VirtualFileSystemPath basePath, VirtualFileSystemPath pathToConvert)
    {
      // Turns separators into URL form, so "Content\img\a.png" becomes "Content/img/a.png".
      return GetRelativePath(basePath, pathToConvert).Replace(@"\", "/");
    }

    public RiderPathMappingController(ISolution solution, IconHostBase iconHost)
    {
      mySolution = solution;
      myIconHost = iconHost;
    }

    public ListEvents<PathModelElement> GetPathModels(IProjectPathMapping pathMapping, Lifetime lifetime,
      IProject project)
    {
      // Relative paths are sorted first, and returning null from the selector drops the entry, so
      // user-excluded paths never appear in the list.
      var paths = pathMapping.GetAllRelativePaths().ToArray().SortFilePaths().SelectNotNull(path =>
      {
        var pathState = pathMapping.GetPathState(path);
        if (pathState == PathState.UserExcluded)
          return null;
        var webPath = GetRelativeWebPath(project.Location, path).ToString();
        // Only the first real path is shown; a path with none gets an empty path rather than null.
        var realPath = pathMapping.GetRealPaths(path).FirstOrDefault() ?? VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
        var pathModelElement =
          new PathModelElement(pathState.HasFlag(PathState.UserMapped) ? PathStateAction.Substitute : PathStateAction.Ignore,
            webPath, GetItemRealPath(project, realPath));
        return pathModelElement;
      });
      // The list lives for the given lifetime, so the caller's lifetime bounds its events.
      var list = new ListEvents<PathModelElement>(lifetime, "RiderPathMappingManager.PathModels");
      list.AddRange(paths);
      return list;
    }
    /// <summary>
    /// Resolves the path as an item of this project first, then of each top-level project, by
    /// joining the project name and the relative path with a backslash. If no item matches, it
    /// falls back to the plain relative path string.
    /// </summary>
    public string GetItemRealPath(IProject project, VirtualFileSystemPath path)
    {
      var baseProjectPath = project.Location;
      var item = path == baseProjectPath
                     ? (IProjectItem)project : ChooseProjectItemController.ParseItemName(mySolution, baseProjectPath.Name + @"\" + GetRelativePath(baseProjectPath, path));
      if (item != null) return ChooseProjectItemController.PresentInternal(item);
      foreach (var p in mySolution.GetTopLevelProjects())
      {
        var baseProjPath = p.Location;
        var topLevelItem = path == baseProjPath ? (IProjectItem)p : ChooseProjectItemController.ParseItemName(mySolution, baseProjPath.Name + @"\" + GetRelativePath(baseProjPath, path));
        if (topLevelItem != null) return ChooseProjectItemController.PresentInternal(topLevelItem);
      }
      return GetRelativePath(baseProjectPath, path);
    }

    /// <summary>
    /// Checks run in order and the first failure wins. An empty or unparsable path is an error; a
    /// missing item or one outside the project is only a warning; success returns null tooltip and
    /// icon.
    /// </summary>
    public (string tooltip, IconModel icon, ValidationStates severity) ValidateRealPath(IProject project, string path)
    {
      if (string.IsNullOrEmpty(path))
        return (Strings.MappedFileOrFolderIsNotSpecified_Text, CommonThemedIcons.Error.Id.GetIcon(myIconHost),
          ValidationStates.Error);
      if (FileSystemPath.TryParse(path).IsEmpty)
        return (Strings.IllegalCharactersInPath_Text, CommonThemedIcons.Error.Id.GetIcon(myIconHost),
          ValidationStates.Error);
      var item = ChooseProjectItemController.ParseItemName(mySolution, path);
      if (item == null)
        return (Strings.FileOrFolderDoesNotExist_Text, CommonThemedIcons.Warning.Id.GetIcon(myIconHost),
          ValidationStates.Warning);
      if (item != project && !project.Location.IsPrefixOf(item.Location))
        return (Strings.FileOrFolderIsOutsideTheCurrentProject_Text, CommonThemedIcons.Warning.Id.GetIcon(myIconHost),
          ValidationStates.Warning);
      return (null, null, ValidationStates.Ok);
    }

    public void SavePathModelChanges(IProjectPathMapping pathMapping, IEnumerable<PathModelElement> pathModels)
    {
      // All existing paths are cleared first, so rows left out of the list are dropped from the
      // mapping.
      pathMapping.RemoveAllPaths();
      foreach (var pathModel in pathModels)
      {
        // Rows with no web path are skipped.
        if (string.IsNullOrEmpty(pathModel.WebPath.Value)) continue;
        var webPath = VirtualFileSystemPath.Parse(pathModel.WebPath.Value, InteractionContext.SolutionContext);
        if (pathModel.State.Value == PathStateAction.Substitute)
        {
          if (pathModel.RealPath.Value.IsNotEmpty())
          {
            // The real path is resolved as a solution item's location first, then parsed as a
            // plain file path. A Substitute row whose real path is empty or unresolvable adds
            // nothing, not even an ignore entry.
            var realPath =
              ChooseProjectItemController.ParseItemName(mySolution, pathModel.RealPath.Value)?.Location ??
              VirtualFileSystemPath.TryParse(pathModel.RealPath.Value, InteractionContext.SolutionContext);
            if (!realPath.IsEmpty)
            {
              pathMapping.SetPathMapping(webPath, realPath);
            }
          }
        }
        else
        {
          pathMapping.IgnorePath(webPath);
        }
      }
    }
  }
}
