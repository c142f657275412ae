/*
 * Builds extra IL frames for the exception the session is stopped on, taken from the runtime's
 * exception object instead of the live stack. GetExceptionFrames reads the frames recorded on the
 * exception, and PrepareExceptionFrames filters and trims them. The first IL frame of the physical
 * stack is then compared with them to decide whether they add anything. Matching checks module and
 * method token first, then the IL offset. SameTryCatch is the fallback: it checks whether the live
 * IP sits in a handler that guards the throw point. Any exception is logged and yields no frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using JetBrains.UI.Interop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Win32;
using Mono.Debugging.Win32.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Snapshot;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;
using static JetBrains.Debugger.CorApi.ComInterop.ICorDebugFrameEx;

namespace Mono.Debugging.Win32.CallStacks.Exceptions
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorExceptionFramesProvider
  {
    private static readonly ILogger ourLogger = JetBrains.Util.Logging.Logger.GetLogger<CorExceptionFramesProvider>();

    /// <summary>
    /// Supplies the stopped-on-exception kind, the debug kind and the metadata and IL body lookups
    /// used below.
    /// </summary>
    private readonly CorDebuggerSession mySession;

    /// <summary>
    /// Same as CorDebugExceptionObjectStackFrame
    /// Except names
    /// </summary>
    private record struct PreparedExceptionFrame(ICorDebugModule Module, uint MethodDef, uint ExactIP, uint? NextIP);

    public CorExceptionFramesProvider(CorDebuggerSession mySession)
    {
      this.mySession = mySession;
    }

    /// <summary>
    /// Drops frames with no metadata method, with StackTraceHiddenAttribute, or with no IL offset
    /// (-1). The result is then cut after the frame flagged as the last foreign exception frame,
    /// whose index is the count of frames kept so far. E.g. kept frames A, B (flagged), C give
    /// Take(2) = A, B. With no flag every kept frame stays, and an empty list stays empty.
    /// </summary>
    private List<PreparedExceptionFrame> PrepareExceptionFrames(IList<CorDebugExceptionObjectStackFrame> exceptionRawFrames)
    {
      var preparedFrames = new List<PreparedExceptionFrame>();
      var lastForeignFrameIdx = -1;
      foreach (var exceptionRawFrame in exceptionRawFrames)
      {
        if (exceptionRawFrame.isLastForeignExceptionFrame == 1)
          lastForeignFrameIdx = preparedFrames.Count;

        var metadataMethod = CorMetadataUtil.GetMetadataMethod(mySession, exceptionRawFrame.pModule, exceptionRawFrame.methodDef);
        if (metadataMethod == null || metadataMethod.HasCustomAttribute("System.Diagnostics.StackTraceHiddenAttribute"))
          continue;

        var (exactIp, nextIp) = exceptionRawFrame.GetILOffsetOfExceptionFrame();
        if (exactIp == -1)
          continue;

        // A next offset of -1 becomes null, and a null NextIP never equals a live IP in the
        // comparison below.
        var frame = new PreparedExceptionFrame(exceptionRawFrame.pModule, exceptionRawFrame.methodDef, (uint)exactIp, nextIp == -1 ? null : (uint?)nextIp);
        preparedFrames.Add(frame);
      }

      if (lastForeignFrameIdx == -1)
        lastForeignFrameIdx = preparedFrames.Count - 1;

      return preparedFrames.Take(lastForeignFrameIdx + 1).ToList();
    }

    public IEnumerable<ICorFrame> GetExceptionFrames(ICorThread thread, List<ICorFrame> physicalFrames)
    {
      try
      {
        if (mySession.StoppedOnException == ExceptionKind.None)
        {
          ourLogger.Trace("Last Target event is not an exception. Skipping");
          return [];
        }

        var corDebugExceptionObject = thread.CorDebugThread.GetCorDebugExceptionObjectValue();
        var corDebugExceptionStackFrames = corDebugExceptionObject?.GetExceptionCallStack();
        if (corDebugExceptionStackFrames == null)
        {
          ourLogger.Trace("Can't get exception frames");
          return [];
        }

        var preparedExceptionFrames = PrepareExceptionFrames(corDebugExceptionStackFrames);
        var exceptionFrameIdx = 0;
        var physicalFrameIdx = 0;
        var isHandledException = mySession.StoppedOnException == ExceptionKind.Handled;
        var allFramesAreAssumed = true;
        var framesMatched = false;
        // Non-IL physical frames are skipped up to the first IL frame. Only that one frame is
        // compared with the prepared frames, in order, because the unconditional break below ends
        // the outer loop after it.
        while (physicalFrameIdx < physicalFrames.Count && exceptionFrameIdx < preparedExceptionFrames.Count)
        {
          if (physicalFrames[physicalFrameIdx] is not CorIlFrame corIlFrame)
          {
            physicalFrameIdx++;
            continue;
          }

          while (exceptionFrameIdx < preparedExceptionFrames.Count)
          {
            var preparedExceptionFrame = preparedExceptionFrames[exceptionFrameIdx];
            var corDebugFunction = corIlFrame.GetFunctionSafe();
            if (corDebugFunction != null && corDebugFunction.GetModule() == preparedExceptionFrame.Module && corDebugFunction.GetToken() == preparedExceptionFrame.MethodDef)
            {
              // When the IP can't be read, default supplies IP 0 for both comparisons.
              var exactIpAndMappingResult = corIlFrame.GetIPAndMappingResultSafe() ?? default;
              if (exactIpAndMappingResult.IP == preparedExceptionFrame.ExactIP || exactIpAndMappingResult.IP == preparedExceptionFrame.NextIP)
              {
                framesMatched = true;
                break;
              }

              if (SameTryCatch(corDebugFunction, preparedExceptionFrame, exactIpAndMappingResult))
              {
                framesMatched = true;
                allFramesAreAssumed = false;
                break;
              }

              // Any compared frame that doesn't match by IL offset clears allFramesAreAssumed,
              // even if a later prepared frame matches.
              allFramesAreAssumed = false;
            }
            else
            {
              allFramesAreAssumed = false;
            }

            exceptionFrameIdx++;
          }

          break;
        }

        // An unhandled exception whose recorded frames line up with the live stack adds nothing,
        // so no frames are returned. Otherwise the whole prepared list is returned, not only the
        // part after the match. The exception is when allFramesAreAssumed is still true: there was
        // no IL frame, no prepared frames, or the first prepared frame matched by IL offset.
        if (framesMatched && !isHandledException)
          return [];

        return allFramesAreAssumed ? [] : ToCorFrames(mySession.DebugKind, preparedExceptionFrames);
      }
      catch (Exception e)
      {
        ourLogger.Error(e);
        return [];
      }
    }

    /// <summary>
    /// Returns true when the recorded throw offset lies in a handler's try range and the live IP
    /// lies in that handler's range, both bounds inclusive. E.g. try 10 with length 20 and handler
    /// 30 with length 8: ExactIP 15 with IP 32 matches. Returns false when the IL body can't be
    /// read.
    /// </summary>
    private bool SameTryCatch(ICorDebugFunction corFunction, PreparedExceptionFrame tryLoc, IpAndMappingResult handlerLoc)
    {
      if (!corFunction.TryReadIlMethodBody(mySession, out var body, true))
        return false;
      foreach (var methodExceptionHandler in body.ExceptionHandlers)
      {
        if (methodExceptionHandler.TryOffset <= tryLoc.ExactIP && tryLoc.ExactIP <= methodExceptionHandler.TryOffset + methodExceptionHandler.TryLength && methodExceptionHandler.HandlerOffset <= handlerLoc.IP && handlerLoc.IP <= methodExceptionHandler.HandlerOffset + methodExceptionHandler.HandlerLength)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Lazily wraps each prepared frame as an IL frame at its exact offset with an exact mapping,
    /// so nothing is built until the result is enumerated.
    /// </summary>
    private static IEnumerable<ICorFrame> ToCorFrames(DebuggerOptions.DebugKind debugKind, IEnumerable<PreparedExceptionFrame> exceptionFrames)
    {
      foreach (var preparedExceptionFrame in exceptionFrames)
        yield return new CorExceptionFrame(debugKind, preparedExceptionFrame.Module,
          CorFrameType.ILFrame,
          new IpAndMappingResult(preparedExceptionFrame.ExactIP, CorDebugMappingResult.MAPPING_EXACT),
          preparedExceptionFrame.MethodDef
        );
    }
  }
}
