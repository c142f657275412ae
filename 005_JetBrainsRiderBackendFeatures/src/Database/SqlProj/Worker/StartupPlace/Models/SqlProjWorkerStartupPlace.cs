/*
 * Holds the result of the startup-place search: either a suitable place with one primary folder
 * and a set of secondary folders, or a not-suitable marker with no paths. The path getters throw
 * when the place is not suitable, so callers must check IsSuitable first. Populated values can
 * only come from the Suitable factory, because the constructor is private.
 */
using System;
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;

internal readonly struct SqlProjWorkerStartupPlace
{
  private readonly FileSystemPath myPrimaryPath;
  private readonly IReadOnlyCollection<FileSystemPath> mySecondaryPaths;

  private SqlProjWorkerStartupPlace(bool isSuitable, FileSystemPath primaryPath, IReadOnlyCollection<FileSystemPath> secondaryPaths)
  {
    myPrimaryPath = primaryPath;
    mySecondaryPaths = secondaryPaths;
    IsSuitable = isSuitable;
  }

  public bool IsSuitable { get; }

  public FileSystemPath PrimaryPath
  {
    get
    {
      ThrowIfNotSuitable();
      return myPrimaryPath;
    }
  }

  public IReadOnlyCollection<FileSystemPath> SecondaryPaths
  {
    get
    {
      ThrowIfNotSuitable();
      return mySecondaryPaths;
    }
  }

  public static SqlProjWorkerStartupPlace Suitable(FileSystemPath primaryPath, IReadOnlyCollection<FileSystemPath> ssdtPaths)
  {
    return new SqlProjWorkerStartupPlace(true, primaryPath, ssdtPaths);
  }

  public static SqlProjWorkerStartupPlace NotSuitable()
  {
    return new SqlProjWorkerStartupPlace(false, null, null);
  }

  /// <summary>
  /// A default-initialized struct also has IsSuitable false, so its path getters throw here too.
  /// </summary>
  private void ThrowIfNotSuitable()
  {
    if (!IsSuitable)
      throw new Exception("Startup place is not suitable");
  }
}
