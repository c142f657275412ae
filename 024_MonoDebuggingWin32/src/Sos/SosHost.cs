/*
 * Builds a ClrMD view of the debuggee on demand: a DataTarget, the ClrRuntime created from it and
 * an SosMethodLocator over that runtime, kept together in one session-created invalidatable value.
 * Initialize computes the tuple with either a dump-file or a live-process initializer, and
 * disposes the previous DataTarget first so only the latest stays open. All getters read the same
 * cached tuple and return null when initialization failed. The process initializer also removes
 * one provider from ClrMD's static provider list, which affects every DataTarget created
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Utils;
using Microsoft.Diagnostics.Runtime;

namespace Mono.Debugging.Win32.Sos
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class SosHost
  {
    [NotNull] private readonly CorDebuggerSession myCorDebuggerSession;

    private readonly InvalidatableValue<(DataTarget, ClrRuntime, SosMethodLocator)?> myLazySos;

    /// <summary>
    /// Tracks the DataTarget from the last successful Initialize so the next run can dispose it.
    /// </summary>
    [CanBeNull] private DataTarget myLastDataTarget;

    public SosHost([NotNull] CorDebuggerSession corDebuggerSession)
    {
      myCorDebuggerSession = corDebuggerSession;
      myLazySos = corDebuggerSession.CreateResetOnContinueValue(corDebuggerSession.Lifetime, Initialize);
    }

    [CanBeNull]
    public DataTarget GetDataTarget() => myLazySos.Value?.Item1;

    [CanBeNull]
    public SosMethodLocator GetMethodLocator() => myLazySos.Value?.Item3;

    [CanBeNull]
    public ClrRuntime GetRuntime() => myLazySos.Value?.Item2;

    public (DataTarget dataTarget, ClrRuntime runtime)? GetSosData() =>
      myLazySos.Value is { } v ? (v.Item1, v.Item2) : null;

    private (DataTarget, ClrRuntime, SosMethodLocator)? Initialize()
    {
      // The previous target is released before a new one is made, and the field is cleared before
      // the try so that a failed run leaves nothing to dispose twice.
      myLastDataTarget?.Dispose();
      myLastDataTarget = null;
      try
      {
        var result = CreateInitializer().Initialize();
        myLastDataTarget = result.Item1;
        return result;
      }
      catch (Exception e)
      {
        // Exceptions are logged and swallowed, so a failure surfaces as a null value, not as an
        // error to callers.
        Logger.LogException("SOS initialization failed", e);
      }

      return null;
    }

    [NotNull]
    private SosInitializer CreateInitializer()
    {
      if (myCorDebuggerSession.IsDumpDebug)
      {
        return new DumpInitializer(myCorDebuggerSession);
      }

      return new ProcessInitializer(myCorDebuggerSession);
    }

    private abstract class SosInitializer
    {
      private readonly ILogger myLogger = Logger.GetLogger<SosInitializer>();

      [NotNull]
      protected abstract DataTarget Start();

      public (DataTarget, ClrRuntime, SosMethodLocator) Initialize()
      {
        var dataTarget = Start();

        // Zero runtimes throws, while two or more only warn and the first listed runtime is used;
        // for example, a count of 2 logs a warning and picks ClrVersions[0].
        var runtimeCount = dataTarget.ClrVersions.Length;
        switch (runtimeCount)
        {
          case 0:
            throw new InvalidOperationException("Data target contains no CLR data");
          case > 1:
            myLogger.Warn("Data target contains multiple runtimes");
            break;
        }

        var runtime = GetRuntime(dataTarget);
        return (dataTarget, runtime, new SosMethodLocator(runtime));
      }

      [NotNull]
      private static ClrRuntime GetRuntime(DataTarget dataTarget) => dataTarget.ClrVersions.First().CreateRuntime();
    }

    private class ProcessInitializer : SosInitializer
    {
      private readonly CorDebuggerSession myCorDebuggerSession;
      private static readonly ILogger ourLogger;

      public ProcessInitializer(CorDebuggerSession corDebuggerSession)
      {
        myCorDebuggerSession = corDebuggerSession;
      }

      /// <summary>
      /// A static constructor runs once per application domain, before the first ProcessInitializer
      /// is created, so the provider list is changed at most once.
      /// </summary>
      static ProcessInitializer()
      {
        ourLogger = Logger.GetLogger<ProcessInitializer>();
        TryRemoveSingleFileClrInfoProvider();
      }

      protected override DataTarget Start()
      {
        // ClrMD reads the process only while it is stopped; attaching with suspend false relies on
        // the debugger already holding it.
        if (myCorDebuggerSession.IsRunning)
        {
          throw new InvalidOperationException("Can't inspect a running process");
        }

        var processId = GetProcessId();
        if (processId is null)
        {
          throw new InvalidOperationException("Coulnd not get process id");
        }

        return DataTarget.AttachToProcess(processId.Value, suspend: false);
      }

      private int? GetProcessId() =>
        myCorDebuggerSession.GetProcessInfo().Id is { } processId ? (int)processId : null;

      private static void TryRemoveSingleFileClrInfoProvider()
      {
        // DataTarget's provider list is private and static, so it is reached by reflection, and
        // the change applies to all later DataTarget instances, dump ones included.
        var f = typeof(DataTarget).GetField("s_clrInfoProviders", BindingFlags.Static | BindingFlags.NonPublic);
        if (f == null)
        {
          ourLogger.Warn("s_clrInfoProviders on DataTarget was not found, SingleFileClrInfoProvider will NOT be removed");
          return;
        }

        if (f.GetValue(null) is not List<IClrInfoProvider> list)
        {
          ourLogger.Warn("Failed to cast s_clrInfoProviders to List<IClrInfoProvider>, SingleFileClrInfoProvider will NOT be removed");
          return;
        }

        // Matching is by simple type name, and only the first match is removed; each failed step
        // only warns and leaves the list unchanged.
        int index = list.FindIndex(provider => provider.GetType().Name == "SingleFileClrInfoProvider");
        if (index == -1)
        {
          ourLogger.Warn("SingleFileClrInfoProvider was not found in s_clrInfoProviders");
          return;
        }

        list.RemoveAt(index);
      }
    }

    private class DumpInitializer : SosInitializer
    {
      private readonly CorDebuggerSession myDebuggerSession;

      public DumpInitializer([NotNull] CorDebuggerSession corDebuggerSession)
      {
        myDebuggerSession = corDebuggerSession;
      }

      protected override DataTarget Start() => DataTarget.LoadDump(myDebuggerSession.DumpLocation);
    }
  }
}
