/*
 * Shared helpers for Xamarin Apple projects. They test for storyboard and xib extensions and find
 * the Info.plist, choosing by folder depth and link status when there are several. They also
 * recognise plist files by name or LogicalName property and list CPU architecture names.
 * LogicalNameRequest declares the LogicalName file property that IsPlistFile reads.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac;

using System;
using System.Collections.Generic;
using System.Linq;
using Diagnostics;
using JetBrains.Annotations;
using JetBrains.Util.Logging;


public static class MaciosUtils
{

  public const string InfoPListFileName = "Info.plist";
  public const string EntitlementsPListFileName = "Entitlements.plist";
  public const string IPhoneSimulatorPlatformName = "iPhoneSimulator";
  
  /// <summary>
  /// A null location gives a null extension and so returns false. Case sensitivity follows the file
  /// system's path comparison.
  /// </summary>
  public static bool IsStoryboard([CanBeNull] this IPath location)
  {
    return string.Equals(location?.ExtensionNoDot, "storyboard", FileSystemDefinition.PathStringComparison);
  }

  public static bool IsXib([CanBeNull] this IPath location)
  {
    return string.Equals(location?.ExtensionNoDot, "xib", FileSystemDefinition.PathStringComparison);
  }

  /// <summary>
  /// The project counts as depth 1, so a file directly under it gets 2 and a file one folder down
  /// gets 3. A null parent also ends the recursion at 1.
  /// </summary>
  static int GetDepthToProject(IProjectItem projectItem)
  {
    if (projectItem == null) return 1;
    if (projectItem is IProject) return 1;
    return GetDepthToProject(projectItem.ParentFolder) + 1;
  }

  /// <summary>
  /// Lower is preferred. Linked files get +100, so a linked file at depth 2 scores 102 and loses to
  /// a local file at depth 4, which scores 4.
  /// </summary>
  private static int GetPriority(IProjectFile projectFile) //Priority is equal to a number, comes from project root and for linked class it's depth to linked file + 100
  {
    var depth = GetDepthToProject(projectFile);
    
    return projectFile.IsLinked is false ? depth : depth + 100;
  }
  
  [NotNull]
  public static VirtualFileSystemPath FindInfoPList([NotNull] this IProject project)
  {
    var result = new LocalList<IProjectFile>();

    foreach (IProjectFile projectFile in project.GetAllProjectFiles())
    {
      if (IsInfoPlist(projectFile))
        result.Add(projectFile);
    }
    
    // The empty path stands for "no Info.plist", which GetInfoPlistDocument turns into null.
    if(result.Count == 0)
      return VirtualFileSystemPath.GetEmptyPathFor(project.Location.InteractionContext);

    if (result.Count == 1)
      return result.Single().Location;
    
    // OrderBy is stable, so files with equal priority keep the order GetAllProjectFiles gave them.
    // First takes the lowest score.
    var infoPlistProjectFile = result.ResultingList().OrderBy(GetPriority).First();

    var logger = Logger.GetLogger(nameof(MaciosUtils));
    logger.Verbose($"There are several {InfoPListFileName} files in the project '{project.Name}', choose '{infoPlistProjectFile.Location}'");
    
    return infoPlistProjectFile.Location;
  }


  public static bool IsInfoPlist([NotNull] IProjectFile projectFile)
  {
    return IsPlistFile(projectFile, InfoPListFileName);
  }

  public static bool IsEntitlementsPList([NotNull] IProjectFile projectFile)
  {
    return IsPlistFile(projectFile, EntitlementsPListFileName);
  }

  private static bool IsPlistFile([NotNull] IProjectFile projectFile, [NotNull] string fileName)
  {
    // The file name is matched case-insensitively first. LogicalName is checked only if that
    // fails, so a file named "App-Info.plist" whose LogicalName is "Info.plist" still counts.
    if (fileName.Equals(projectFile.Name, StringComparison.OrdinalIgnoreCase)) return true;

    var logicalName = projectFile.Properties.PropertiesCollection.GetReadOnlyValueSafe(LogicalNameRequest.Name);
    if (logicalName != null && fileName.Equals(logicalName, StringComparison.OrdinalIgnoreCase))
      return true;

    return false;
  }

  /// <summary>
  /// These two names also appear at the start of Architectures.
  /// </summary>
  public static readonly IReadOnlyCollection<string> SimulatorArchitectures = new List<string>
  {
    "i386",
    "x86_64"
  };

  public static readonly IReadOnlyCollection<string> Architectures = new List<string>
  {
    // Simulator architectures
    "i386",
    "x86_64",

    // Device architectures
    "ARMv6",
    "ARMv7",
    "ARMv7s",
    "ARMv7k",
    "ARM64",
    "ARM64_32"
  };

  /// <summary>
  /// Each pair holds an unsupported architecture name followed by its supported replacement, for
  /// example ARM64e and ARM64.
  /// </summary>
  public static readonly IReadOnlyCollection<Tuple<string, string>> UnsupportedArchitectures = new List<Tuple<string, string>>
  {
    // Tuple is: "Unsupported architecture name", "current supported architecture name"
    new Tuple<string, string>("ARM64e", "ARM64"),
  };
  
  [ShellComponent]
  public class LogicalNameRequest : IProjectFilePropertiesRequest
  {
    public const string Name = "LogicalName";

    public IEnumerable<string> RequestedProperties => new[] { Name };
  }
}
