/*
 * Builds and maintains ReadyToRun (R2R) precompiled copies of a backend bin directory under a
 * build-versioned root, one subdirectory per bin directory, named by a hash of its version file's
 * path and contents. BuildR2RAsync derives that subdirectory, locks it with a SharedMutexCookie,
 * classifies it with CheckState, then reuses it, refuses it, or deletes it and runs crossgen2 into
 * it. ForceCleanUpCurrentInstance and CleanUp use the same hash, lock and state check to decide
 * which directories to delete. CheckState relies on marker files inside each directory: one marker
 * holds the path of the origin version file, and a copy of that version file must match it
 * textually.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Crossgen;
using JetBrains.Application.Crossgen.Crossgen2;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Dotnet.Crossgen;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Install;

public class RiderCrossgenRunner
{
  private static readonly ILogger ourLogger = Logger.GetLogger(typeof(RiderCrossgenRunner));

  /// <summary>
  /// Root for this build; hash-named R2R directories are its direct children, and CleanUp scans its
  /// parent's grandchildren.
  /// </summary>
  private readonly FileSystemPath myR2RDirWithBuildVersion;
  /// <summary>
  /// SHA-1 gives 40 hex characters, so the name is cut to the first 31.
  /// </summary>
  private const int MaxHashLength = 31;

  private enum State
  {
    /**Crossgen folder has all the correct, valid, actual R2R of an expected version*/
    Valid, 
    /**Crossgen folder is valid, but was created for another instance*/
    ValidButUsedForAnotherInstance,
    /// <summary>
    /// Absent, empty, interrupted, origin gone, or version text changed; callers delete and
    /// rebuild.
    /// </summary>
    Outdated,
    /// <summary>
    /// Directory content cannot be interpreted: no markers in a non-empty folder, a bad marker
    /// path, or a missing copied version file.
    /// </summary>
    Invalid,
    /// <summary>
    /// CheckState threw; callers leave the directory alone.
    /// </summary>
    Unknown
  }

  public RiderCrossgenRunner(FileSystemPath r2RDirWithBuildVersion)
  {
    myR2RDirWithBuildVersion = r2RDirWithBuildVersion;
  }

  /// <summary>
  /// Result is null whenever no usable R2R directory exists for binDir; the work runs as a
  /// long-running task bound to the lifetime.
  /// </summary>
  [ItemCanBeNull]
  public Task<FileSystemPath> BuildR2RAsync(Lifetime lifetime, FileSystemPath binDir, InstructionSet instructionSet, bool allowParallel = false)
  {
    return lifetime.Start(TaskScheduler.Default, () =>
    {
      // A binDir inside the R2R root is itself R2R output, so crossgen would compile its own
      // results.
      if (myR2RDirWithBuildVersion.IsPrefixOf(binDir))
      {
        ourLogger.Warn($"Bindir: {binDir} is already r2r. Crossgen will not run");
        return null; // we are in bin folder, probably running specific tests/debug stuff
      }

      var versionFileOfOriginBinDir = binDir / "Rider.Backend.Crossgen.Version.txt";
      // Null when the version file cannot be read, in which case nothing is built.
      var hashAsString = TryGetHashForVersionFile(versionFileOfOriginBinDir);
      if (hashAsString == null)
        return null;

      // Gives root/<31 uppercase hex chars>, unique per version file location and content.
      var destinationBinDir = myR2RDirWithBuildVersion / hashAsString;

      ourLogger.Info($"{nameof(BuildR2RAsync)}. {nameof(binDir)}: {binDir}, {nameof(destinationBinDir)}: {destinationBinDir}");

      // The lock is held through the check, the delete and the whole crossgen run, so they happen
      // as one step on this directory.
      using var sharedMutexCookie = SharedMutexCookie.Create(lifetime, destinationBinDir);
      var checkState = CheckState(destinationBinDir, expectedOriginBinDir: binDir);
      switch (checkState)
      {
        case State.Valid:
          ourLogger.Verbose($"R2R is already created for {nameof(binDir)}: {binDir} and valid. No need to generate r2r images.");
          return destinationBinDir; // we are good, just use generated files
        case State.ValidButUsedForAnotherInstance:
          ourLogger.Warn($"R2R {destinationBinDir} is already created for another {nameof(binDir)}: {binDir}. We can't run crossgen.");
          return null;
        case State.Unknown:
          ourLogger.Warn($"Failed to check validity for {destinationBinDir}. Skip.");
          return null;
        case State.Outdated:
        case State.Invalid:
          destinationBinDir.Delete();   // delete outdated or invalid folder
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      // The origin version file path is passed to crossgen along with platform, architecture and
      // instruction set.
      var crossgenOptions = new CrossgenOptions(PlatformUtil.RuntimePlatform, ProcessorUtil.ProcessArchitecture, versionFileOfOriginBinDir.FileAccessPath, instructionSet,
        allowParallel ? CrossgenKind.Parallel : CrossgenKind.Regular);
      // Runs synchronously inside the task, so the returned path is handed out only after RunSync
      // returns.
      Crossgen2.RunSync(lifetime, crossgenOptions, new CrossgenDirs(binDir, destinationBinDir));
      return destinationBinDir;
    }, TaskCreationOptions.LongRunning);
  }

  /// <summary>
  /// Deletes this bin dir's R2R directory when it is Invalid, Outdated or owned by another bin dir;
  /// Valid and Unknown directories are only logged, and exceptions are caught by ILoggerEx.Catch.
  /// </summary>
  public void ForceCleanUpCurrentInstance(Lifetime lifetime, FileSystemPath binDir)
  {
    ILoggerEx.Catch(ourLogger, () =>
    {
      var versionFileOfOriginBinDir = binDir / "Rider.Backend.Crossgen.Version.txt";
      var hashAsString = TryGetHashForVersionFile(versionFileOfOriginBinDir);
      if (hashAsString == null)
      {
        ourLogger.Info($"{nameof(ForceCleanUpCurrentInstance)}. Cannot get hash for version file \"{versionFileOfOriginBinDir}\", aborting.");
        return;
      }

      var dirToCleanUp = myR2RDirWithBuildVersion / hashAsString;

      ourLogger.Info($"{nameof(ForceCleanUpCurrentInstance)}. {nameof(binDir)}: {binDir}, {nameof(dirToCleanUp)}: {dirToCleanUp}");

      using var sharedMutexCookie = SharedMutexCookie.Create(lifetime, dirToCleanUp);
      var checkState = CheckState(dirToCleanUp, expectedOriginBinDir: binDir);
      switch (checkState)
      {
        case State.Invalid:
        case State.ValidButUsedForAnotherInstance:
        case State.Outdated:
          dirToCleanUp.Delete();
          ourLogger.Info($"{nameof(ForceCleanUpCurrentInstance)}. Success.");
          break;
        default:
          ourLogger.Warn($"{nameof(ForceCleanUpCurrentInstance)}. Unexpected directory state: {checkState}.");
          break;
      }
    });
  }


  [CanBeNull]
  private static string TryGetHashForVersionFile(FileSystemPath versionFile)
  {
    // A null result means no text was obtained, and the caller then skips its work.
    var versionText = ILoggerEx.Catch(ourLogger, () => versionFile.ReadAllText2().Text);
    if (versionText == null)
      return null;

    // Normalising separators and case makes "C:\Rider\bin\Rider.Backend.Crossgen.Version.txt" and
    // "c:/rider/bin/..." hash alike, while appending the content changes the hash whenever the
    // version text changes.
    string fullContent = versionFile.FileAccessPath.Replace('\\', '/').ToUpperInvariant() + versionText;

    using var sha1 = SHA1.Create();
    var hashAsString = (sha1.ComputeHash(Encoding.UTF8.GetBytes(fullContent)).ToHexString());
    // For 40 hex characters this keeps characters 0 to 30 and uppercases them.
    return hashAsString.Substring(0, Math.Min(hashAsString.Length, MaxHashLength)).ToUpperInvariant();
  }
    
  /// <summary>
  /// The checks run from cheapest to most specific; with expectedOriginBinDir null the ownership
  /// check is skipped, so ValidButUsedForAnotherInstance is never returned.
  /// </summary>
  private static State CheckState(FileSystemPath crossgenDir, [CanBeNull] FileSystemPath expectedOriginBinDir = null)
  {
    try
    {
      if (!crossgenDir.ExistsDirectory)
      {
        ourLogger.Verbose($"Directory: {crossgenDir} doesn't exist. Mark as {nameof(State.Outdated)}");
        return State.Outdated;
      }

      // Read our marker file - originalVersionFile (see create)
      var markerFile = crossgenDir / "CrossgenMarker.txt";
      // CrossgenMarker.txt is preferred and BinCopiedMarker.txt is the fallback.
      if (!markerFile.ExistsFile)
        markerFile = crossgenDir / "BinCopiedMarker.txt";
      if (!markerFile.ExistsFile)
      {
        var startMarkerFile = crossgenDir / "CrossgenStartedMarker.txt";
        // A start marker without a finishing marker means an interrupted run, so the folder is
        // rebuilt rather than trusted.
        if (startMarkerFile.ExistsFile)
        {
          ourLogger.Verbose($"MarkerFile: {markerFile} doesn't exist, but StartMarkerFile: {startMarkerFile} exists. Mark as {nameof(State.Outdated)}");
          return State.Outdated;
        }

        // An empty folder holds nothing to lose; a non-empty folder with no markers is Invalid.
        if (crossgenDir.GetChildren().IsEmpty())
        {
          ourLogger.Verbose($"Directory: {crossgenDir} is empty. Mark as {nameof(State.Outdated)}");
          return State.Outdated;
        }

        ourLogger.Verbose($"MarkerFile: {markerFile} doesn't exist. Mark as {nameof(State.Invalid)}");
        return State.Invalid;
      }

      var originalVersionFileText = markerFile.ReadAllText2().Text;
      // The marker's text is the full path of the version file in the origin bin dir.
      var originalVersionFile = FileSystemPath.TryParse(originalVersionFileText);

      if (originalVersionFile.IsNullOrEmpty() || !originalVersionFile.IsValidOnCurrentOS)
      {
        ourLogger.Warn($"{nameof(originalVersionFile)} is empty or invalid: {originalVersionFileText}");
        return State.Invalid;
      }

      // get our version file (that is always copied alongside with r2r dll's) and compare global string with the version file near bin folder
      var crossgenVersionFile = crossgenDir / "Rider.Backend.Crossgen.Version.txt";
      if (!crossgenVersionFile.ExistsFile)
      {
        ourLogger.Error($"{nameof(crossgenVersionFile)}:{crossgenVersionFile} doesn't exist");
        return State.Invalid;
      }

      // The origin bin dir has gone, so this R2R copy serves nothing.
      if (!originalVersionFile.ExistsFile)
      {
        ourLogger.Warn($"{nameof(originalVersionFile)} doesn't exist");
        return State.Outdated;
      }

      var v1 = crossgenVersionFile.ReadAllText2().Text;
      var v2 = originalVersionFile.ReadAllText2().Text;
      // Plain text comparison; any change to the origin version file makes the copy Outdated.
      if (v1 != v2)
      {
        ourLogger.Verbose($"Expected version: {v1} is not equal to actual version: {v2}");
        return State.Outdated;
      }

      // The version file's parent is the bin dir this R2R copy was built from.
      var origineBindir = originalVersionFile.Parent;
      if (expectedOriginBinDir != null && origineBindir != expectedOriginBinDir)
      {
        ourLogger.Warn($"{nameof(expectedOriginBinDir)}: {expectedOriginBinDir} is not equal to actual origin bin dir: {originalVersionFile}");
        return State.ValidButUsedForAnotherInstance;
      }
    
      return State.Valid;
    }
    catch (Exception ex)
    {
      ourLogger.Warn(ex, $"Failed to verify {nameof(crossgenDir)}: {crossgenDir}");
      // Any I/O or parse failure ends here, so callers see Unknown instead of an exception.
      return State.Unknown; // treat exception as unknown
    }
  }
  
  /// <summary>
  /// Scans every build root next to this one and each hash directory inside them, deleting Invalid
  /// and Outdated ones everywhere. Valid ones under other build roots are kept, while those under
  /// this instance's root fall through to deletion.
  /// </summary>
  public void CleanUp(Lifetime lifetime)
  {
    ILoggerEx.Catch(ourLogger, () =>
    {
      // lets cleanup r2r folders, if any exists, not only ours, so we'll see no trash left even with multiple versions
      var parentR2RDirWithBuildVersion = myR2RDirWithBuildVersion.Parent;
      if (!parentR2RDirWithBuildVersion.ExistsDirectory)
      {
        ourLogger.Verbose($"{parentR2RDirWithBuildVersion} doesn't exist. There is no need to clear it");
        return;
      }

      foreach (var r2RBuildDateNodes in parentR2RDirWithBuildVersion.GetChildDirectories("*"))
      foreach (var child in r2RBuildDateNodes.GetChildDirectories("*"))
      {
        // Each child is locked while it is checked and deleted.
        using var sharedMutexCookie = SharedMutexCookie.Create(lifetime, child);
        // No expected origin is passed here, so ownership is not checked.
        var checkState = CheckState(child);
        switch (checkState)
        {
          case State.Unknown:
            continue;
          case State.Invalid:
          case State.Outdated:
            break;
          case State.Valid:
          case State.ValidButUsedForAnotherInstance:
            if (myR2RDirWithBuildVersion.IsPrefixOf(child))
            {
              break; // that's our path, check version later
            }
            continue;
          default:
            throw new ArgumentOutOfRangeException();
        }

        // A failed delete is logged per child, so the scan continues with the rest.
        try
        {
          child.Delete();
        }
        catch (Exception ex)
        {
          ourLogger.Warn(ex, $"Failed to cleanup r2r folder: {child}");
        }
      }
    });
  }
}
