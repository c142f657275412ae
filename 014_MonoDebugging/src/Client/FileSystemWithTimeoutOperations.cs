/*
 * Checks path existence with a time limit and remembers per drive whether the drive responded. A
 * known-responsive drive gets a direct check. A known-unresponsive drive makes the path Missing at
 * once. An unknown drive gets a background check bounded by the timeout, and the outcome decides
 * how that drive is recorded in the cache.
 */
using System;
using System.Threading.Tasks;
using Mono.Debugging.Autofac;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Caches;
using JetBrains.Util.DataStructures;

namespace Mono.Debugging.Client;

[DebuggerSessionComponent]
public class FileSystemWithTimeoutOperations : IFileSystemWithTimeoutOperations
{
  private readonly Lifetime myLifetime;
  private readonly ILogger myLogger;
  private readonly UnlimitedInactiveItemsEvictingCache<char, bool> myDriveAvailableCache;

  public FileSystemWithTimeoutOperations(Lifetime lifetime, ILogger logger)
  {
    myLifetime = lifetime;
    myLogger = logger;

    myDriveAvailableCache = new UnlimitedInactiveItemsEvictingCache<char, bool>(lifetime, 5000, 30000);
  }

  public FileSystemPath.Existence Exists(FileSystemPath path, TimeSpan timeout)
  {
    myLogger.LogTrace($@"Checking ""{path}"" existence");
    var driveName = path.GetDriveName();

    // A cached drive skips the timed check. The cached value alone decides between a direct Exists
    // call and an immediate Missing.
    if (myDriveAvailableCache.TryGetFromCache(driveName, out var driveAvailable))
    {
      if (driveAvailable)
      {
        myLogger.LogTrace($@"Disk ""{driveName}"" is available according to the dictionary");
        var r = path.Exists;
        myLogger.LogTrace($"Result: {r}");
        return r;
      }

      myLogger.LogTrace(
        $@"Disk ""{driveName}"" is not available according to the dictionary. Consider ""{path}"" missing");
      return FileSystemPath.Existence.Missing;
    }

    // Task.Wait returning false does not stop the task, so a slow Exists call may keep running
    // after Missing is returned.
    var task = Task.Run(() => path.Exists, myLifetime);
    if (task.Wait(timeout))
    {
      myLogger.LogTrace($@"""{path}"" exists");
      // Finishing in time marks the drive available whatever the result, so a path that turns out
      // missing still marks its drive responsive.
      myDriveAvailableCache.AddToCache(driveName, true);
      return task.Result;
    }

    myLogger.LogTrace($@"Couldn't determine ""{path}"" existence. Change scheduler and consider it missing");
    // A timeout marks the whole drive unavailable, so other paths on that drive are reported
    // Missing while the entry stays cached.
    myDriveAvailableCache.AddToCache(driveName, false);
    return FileSystemPath.Existence.Missing;
  }
}
