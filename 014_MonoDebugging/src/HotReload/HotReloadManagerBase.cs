/*
 * Injects hot-reload assemblies into the debugged process. On the first process start, if hot
 * reload options exist, the subclass registers the entry points with OnBreakpoint as the callback.
 * At that breakpoint, each configured assembly is read from disk, together with its .pdb when one
 * can be read, and loaded through the debugging helper. Processing stops at the first failure.
 * When a load throws, the methods of System.Reflection.Assembly in the target domain are logged
 * before the error is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.TypeValues;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API.Formatting;

namespace Mono.Debugging.HotReload
{
  public abstract class HotReloadManagerBase<TValue> where TValue : class
  {
    private readonly DebuggerSession<TValue> mySession;
    protected readonly IDebuggingHelper<TValue> myDebuggingHelper;
    protected ILogger Logger { get; }

    public HotReloadManagerBase(Lifetime lifetime, ILogger logger, DebuggerSession<TValue> session,
      IRuntimeEventsManager runtimeEventsManager, IDebuggingHelper<TValue> debuggingHelper)
    {
      Logger = logger;
      mySession = session;
      myDebuggingHelper = debuggingHelper;

      // AdviseOnce means only the first ProcessStarted event registers entry points.
      runtimeEventsManager.ProcessStarted.AdviseOnce(lifetime, _ =>
      {
        var hotReloadOptions = session.Options.HotReload;
        // Without hot reload options, no entry points are registered and OnBreakpoint is never
        // wired up.
        if (hotReloadOptions is null)
          return;

        SetEntryPoint(hotReloadOptions.EntryPoints, OnBreakpoint);
      });
    }

    protected abstract void SetEntryPoint(List<EntryPoint> entryPoints, Func<IStackFrame, bool> onBreakpoint);

    /// <summary>
    /// Returns false only when an assembly fails to inject; the meaning of the result is decided by
    /// the subclass that calls it.
    /// </summary>
    private bool OnBreakpoint(IStackFrame stackFrame)
    {
      var hotReloadOptions = mySession.Options.HotReload;
      if (hotReloadOptions is null)
        return true;

      foreach (var assemblyPath in hotReloadOptions.Assemblies)
      {
        var injectResult = InjectAssembly(stackFrame, assemblyPath);
        // Assemblies after a failed one are not attempted, while those already injected stay
        // loaded.
        if (injectResult is null)
        {
          Logger.Error($"Could not inject assembly: {assemblyPath}");
          return false;
        }
        else
        {
          Logger.Info($"Injected assembly: {assemblyPath}");
        }
      }

      return true;
    }

    /// <summary>
    /// Logs, dumps diagnostics, and rethrows; InjectAssembly catches the rethrown exception and
    /// turns it into null.
    /// </summary>
    private TValue LoadAssemblyWithDiagnostics(IStackFrame stackFrame, byte[] assembly, byte[] symbols)
    {
      try
      {
        return myDebuggingHelper.LoadAssembly(stackFrame, assembly, symbols);
      }
      catch (Exception ex)
      {
        Logger.Error($"Failed to load assembly: {ex}");
        DumpAssemblyMethods(stackFrame);
        throw;
      }
    }

    private void DumpAssemblyMethods(IStackFrame stackFrame)
    {
      // Reaches KnownTypes through the concrete DebuggingHelper<TValue> type to get the Assembly
      // type of the frame's app domain.
      var reflectionAssembly = ((DebuggingHelper<TValue>)(object)myDebuggingHelper).KnownTypes.ForDomain(stackFrame.GetAppDomainId()).Assembly.ReifiedType;
      var methodDumpsText = reflectionAssembly.MetadataType.GetMethods().ToArray()
        .Select(x => x.FormatCSharp(new MethodFormattingOptions()))
        .AggregateString("\t" + Environment.NewLine);
      Logger.Info($"Methods available on System.Reflection.Assembly: {Environment.NewLine}{methodDumpsText}");
    }

    protected virtual TValue InjectAssembly(IStackFrame stackFrame, string assemblyLocation)
    {
      try
      {
        var fsp = FileSystemPath.TryParse(assemblyLocation);
        byte[] TryReadSymbols()
        {
          try
          {
            // The symbol file is looked for at the same path with a .pdb extension; any read error
            // yields null, and the assembly then loads without symbols.
            return fsp.ChangeExtension(".pdb").ReadAllBytes();
          }
          catch (Exception _) { return null; }
        };

        var assemblyBytes = fsp.ReadAllBytes();
        var symbolBytes = TryReadSymbols();

        return LoadAssemblyWithDiagnostics(stackFrame, assemblyBytes, symbolBytes);
      }
      catch (Exception e)
      {
        // Covers failures in parsing the path, reading the assembly bytes, or loading, and reports
        // all of them as a null result.
        Logger.Error(e, "Failed to inject assembly to target process");
        return null;
      }
    }
  }
}
