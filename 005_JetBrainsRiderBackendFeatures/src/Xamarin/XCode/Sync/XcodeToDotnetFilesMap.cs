/*
 * Keeps two dictionaries so that a file can be looked up from either side in constant time. Add
 * writes both directions at once, and for a key that is already there the later Add replaces the
 * earlier entry.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  /// <summary>The files of the Xcode project folder and the .NET project's files that they mirror, both ways.</summary>
  public class XcodeToDotnetFilesMap
  {
    /// <summary>
    /// Maps an Xcode folder file to the .NET file it mirrors.
    /// </summary>
    private readonly Dictionary<VirtualFileSystemPath, VirtualFileSystemPath> myDotnetFiles = new();
    /// <summary>
    /// Maps a .NET file back to its Xcode folder file.
    /// </summary>
    private readonly Dictionary<VirtualFileSystemPath, VirtualFileSystemPath> myXcodeFiles = new();

    public XcodeToDotnetFilesMap([NotNull] VirtualFileSystemPath rootDirectory)
    {
      RootDirectory = rootDirectory;
    }

    [NotNull] public VirtualFileSystemPath RootDirectory { get; }

    /// <summary>
    /// These are the keys of the Xcode-to-.NET dictionary, which means they are the Xcode-side
    /// files.
    /// </summary>
    [NotNull] public IEnumerable<VirtualFileSystemPath> XCodeFiles => myDotnetFiles.Keys;

    public void Add([NotNull] VirtualFileSystemPath xcodeFile, [NotNull] VirtualFileSystemPath dotnetFile)
    {
      myDotnetFiles[xcodeFile] = dotnetFile;
      myXcodeFiles[dotnetFile] = xcodeFile;
    }

    /// <summary>
    /// Returns null when the file was never added.
    /// </summary>
    [CanBeNull] public VirtualFileSystemPath GetDotnetFileOrNull([NotNull] VirtualFileSystemPath xcodeFile) => myDotnetFiles.GetValueOrDefault(xcodeFile);

    [CanBeNull] public VirtualFileSystemPath GetXcodePathOrNull([NotNull] VirtualFileSystemPath dotnetFile) => myXcodeFiles.GetValueOrDefault(dotnetFile);
  }
}
