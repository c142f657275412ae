/*
 * Answers writability questions for project files by asking a remote handler synchronously over
 * the protocol. Making files writable collects the requested locations, skips those already in
 * IgnoredLocations, and sends the rest in one request. After a successful request, all of the
 * requested paths are added to IgnoredLocations so later requests skip them. When the remote side
 * reports that a path became read-only, that path is removed from IgnoredLocations, so the next
 * request asks again. Project files that have a sandbox source file are treated as ignored.
 */
using JetBrains.Lifetimes;
using JetBrains.Util;
using System;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.Rider.Model;
using JetBrains.DataFlow;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.Util.Logging;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel.Properties.Common;
using JetBrains.MelbeTra.Psi.Files.SandboxFiles;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent]
  public class RiderEnsureWritableHandler : EnsureWritableHandler
  {
    /// <summary>
    /// int.MaxValue milliseconds is about 24.8 days, so both timeouts effectively never expire.
    /// </summary>
    private static readonly RpcTimeouts ourInfiniteTimeouts = new RpcTimeouts(TimeSpan.FromMilliseconds(int.MaxValue), TimeSpan.FromMilliseconds(int.MaxValue));

    private readonly ILogger myLogger;
    private readonly RdEnsureWritableHandlerModel myRemoteEnsureWritableHandler;

    public RiderEnsureWritableHandler(ILogger logger, RdEnsureWritableHandlerModel remoteEnsureWritableHandler, ISolution solution, IShellLocks locks, Lifetime lifetime)
      : base(solution, locks)
    {
      myLogger = logger;
      myRemoteEnsureWritableHandler = remoteEnsureWritableHandler;
      myRemoteEnsureWritableHandler.IsWritableChanged.Advise(lifetime, path =>
      {
        // Paths that fail to parse come back null or empty and are skipped.
        var vsfsPath = path.ParseVirtualPathSafe(InteractionContext.Local);
        if (vsfsPath.IsNullOrEmpty())
          return;

        myLogger.Trace("Location {0} was externally made as read-only.", vsfsPath);
        IgnoredLocations.Remove(vsfsPath);
      });
    }

    protected override void OnMakingWritable(MakingWritableEventArgs args)
    {
      base.OnMakingWritable(args);

      if (args.IsEmpty)
        return;

      // Combines the locations of project files with the raw paths so that both kinds share one
      // request.
      var paths = args.FilesToMakeWritable
        .Select(x => x.Location)
        .Concat(args.PathsToMakeWritable)
        .ToList();

      var pathsToSend = paths
        .Where(x => !IgnoredLocations.Contains(x))
        .Select(x => x.FileAccessPath)
        .ToList();

      // When every path is already ignored, the method reports success with an empty message and
      // makes no round trip.
      if (pathsToSend.IsEmpty())
      {
        args.Message = string.Empty.NON_LOCALIZABLE();
        args.Result = EnsureWritableResult.SUCCESS;
        return;
      }

      var request = new MakeWritableRequest(pathsToSend);
      // This pre-set FAILURE response is what remains when the call times out, so a timeout yields
      // a failure with a null message.
      var response = new MakeWritableResponse(null, RdMakeWritableResultKind.FAILURE);
      try
      {
        myLogger.Verbose("MakeWritable '{0}'...", request.Files.AggregateString("','"));
        response = myRemoteEnsureWritableHandler.MakeWritable.Sync(request, ourInfiniteTimeouts);
        myLogger.Verbose("MakeWritable complete: {0}", response.Result);
      }
      catch (TimeoutException e)
      {
        Logger.LogException(e);
      }

      args.Message = response.Message;
      args.Result = ToEnsureWritableResult(response.Result);
      if (response.Result == RdMakeWritableResultKind.SUCCESS)
      {
        // All paths are added, including those that were filtered out as already ignored.
        foreach (var path in paths)
          IgnoredLocations.Add(path);
      }
    }

    private static EnsureWritableResult ToEnsureWritableResult(RdMakeWritableResultKind protocolResult)
    {
      switch (protocolResult)
      {
        case RdMakeWritableResultKind.SUCCESS:
          return EnsureWritableResult.SUCCESS;
        case RdMakeWritableResultKind.FAILURE:
          return EnsureWritableResult.FAILURE;
        default:
          // Any result kind other than success or failure throws.
          throw new ArgumentOutOfRangeException(protocolResult.ToString());
      }
    }

    protected override QueryIsWritableResult QueryIsWritable(IProjectFile projectFile)
    {
      // A timeout leaves writable false, so the file is reported as non-writable.
      if (projectFile == null) throw new ArgumentNullException(nameof(projectFile));

      var path = projectFile.Location.FileAccessPath;
      var writable = false;
      try
      {
        myLogger.Verbose("IsWritable '{0}'...", path);
        writable = myRemoteEnsureWritableHandler.IsWritable.Sync(path, ourInfiniteTimeouts);
        myLogger.Verbose("IsWritable complete: {0}", writable);
      }
      catch (TimeoutException e)
      {
        Logger.LogException(e);
      }

      return writable ? QueryIsWritableResult.WRITABLE : QueryIsWritableResult.NON_WRITABLE;
    }

    protected override bool IsProjectFileIgnored(IProjectFile projectFile)
    {
      var sandboxFilesManager = projectFile.GetSolution().TryGetComponent<SandboxFilesManager>();
      // Without a sandbox manager the method returns false and does not consult the base class.
      if (sandboxFilesManager == null) return false;
      if (sandboxFilesManager.GetSandboxSourceFile(projectFile) != null) return true;

      return base.IsProjectFileIgnored(projectFile);
    }
  }
}
