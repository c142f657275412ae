/*
 * Turns Mono soft-debugger runtime events (VM start, assembly load and unload, type load) into
 * session updates: module loaded and unloaded notifications, debugger output lines, debug-symbol
 * warnings, breakpoint binding and assembly filter changes. ProcessLoadedAssemblyIfNeeded is the
 * shared path; VM start, assembly load and type load all send assemblies through it. A
 * synchronized set records which assemblies have been handled, so each is processed once until its
 * unload event removes it. A recursive write lock serializes that processing. Every Handle method
 * except HandleVmStartEvents catches and logs exceptions instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Synchronized;
using JetBrains.Core;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Soft.RuntimeEvents;
using Mono.Debugging.Soft.RuntimeInvocation;
using Mono.Debugging.Soft.Utils;
using JetBrains.Util.Logging;
using Debugger.Common.Utils;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  /// <summary>
  /// Session is marked Injected, so the handlers assume it is set before any event arrives.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftAssemblyEventsProcessor
  {
    /// <summary>
    /// Membership is judged by MirrorEqualityComparer rather than AssemblyMirror's default
    /// equality; entries are added when processing starts and removed by the unload handler.
    /// </summary>
    private readonly SynchronizedSet<AssemblyMirror> myProcessedAssemblies = new SynchronizedSet<AssemblyMirror>((IEnumerable<AssemblyMirror>) null, MirrorEqualityComparer<Mirror>.Instance);
    private static readonly ILogger ourLogger = Logger.GetLogger<SoftAssemblyEventsProcessor>();
    /// <summary>
    /// SupportsRecursion lets a thread that already holds the write lock take it again instead of
    /// getting a LockRecursionException.
    /// </summary>
    private readonly ReaderWriterLockSlim myProcessAssemblyLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    [Injected]
    public SoftDebuggerSession Session {get; protected internal set;}

    public void HandleAssemblyLoadEvents(AssemblyLoadEvent @event)
    {
      AssemblyMirror assemblyMirror = @event.Assembly;
      try
      {
        ourLogger.Trace(string.Format("HandleAssemblyLoadEvents for assembly: {0} for AppDomain {1} started", assemblyMirror.GetName(), assemblyMirror.Domain.FriendlyName));
        AssemblyMirror corlib = assemblyMirror.Domain.Corlib;

        ProcessLoadedAssemblyIfNeeded(assemblyMirror);
        // The domain's corlib goes through the same check; once it has been processed, the set
        // makes this call return at once.
        ProcessLoadedAssemblyIfNeeded(corlib);
      }
      catch (Exception exception)
      {
        ourLogger.Error(exception, string.Format("Failed to HandleAssemblyLoadEvents for assembly: {0} for AppDomain {1}", assemblyMirror.GetName(), assemblyMirror.Domain.FriendlyName));
      }
      finally
      {
        ourLogger.Trace(string.Format("HandleAssemblyLoadEvents for assembly: {0} for AppDomain {1} Ended", assemblyMirror.GetName(), assemblyMirror.Domain.FriendlyName));
      } 
    }

    public void HandleAssemblyUnloadEvents(AssemblyUnloadEvent @event)
    {
      AssemblyMirror assemblyMirror = @event.Assembly;
      try
      {
        // Assemblies that were never processed get no unload output; the finally block still runs
        // on this early return.
        if (!myProcessedAssemblies.Contains(assemblyMirror)) return;
        ourLogger.Trace(string.Format("HandleAssemblyUnloadEvents for assembly {0} for AppDomain {1} Started", assemblyMirror, assemblyMirror.Domain.FriendlyName));
        
        var assemblyLocation = assemblyMirror.Location;
        Session.RaiseModuleUnloaded(new ModuleLoadedEventArgs(assemblyMirror.GetName(), assemblyLocation, assemblyMirror.Domain.FriendlyName, assemblyMirror.ManifestModule.ModuleVersionId));
        SoftDebuggerAppDomainsInfoUtil.RemoveAssemblyInfo(Session.AppDomainsManager, assemblyMirror);
        if (Session.AssemblyFilters != null)
        {
          // Only the first matching filter entry is removed.
          var index = Session.AssemblyFilters.IndexOf(assemblyMirror);
          if (index != -1)
          {
            Session.AssemblyFilters.RemoveAt(index);
          }
        }

        // A null location is printed as "<unknown>".
        Session.OnDebuggerOutput(false, "Unloaded assembly: " + (assemblyLocation ?? "<unknown>") + "\n");
      } 
      catch (Exception exception)
      {
        ourLogger.Error(exception, "Failed to HandleAssemblyUnloadEvents");
      }
      finally
      {
        ourLogger.Trace("HandleAssemblyUnloadEvents Ended");
        // Removal sits in finally, so the assembly is forgotten even if the notifications above
        // threw, and a later load of the same assembly is processed again.
        myProcessedAssemblies.Remove(assemblyMirror);
      }
    }

    internal void ProcessLoadedAssemblyIfNeeded(AssemblyMirror assembly)
    {
      // Cheap check outside the lock; it is repeated under the lock because another thread may add
      // the assembly between here and acquiring it.
      if (myProcessedAssemblies.Contains(assembly)) return;
      var assemblyName = assembly.GetName();
      var assemblyFullName = assemblyName.FullName;
      // Assemblies skipped here are never added to the set, so this check runs again on every
      // later event for them.
      if (assemblyFullName.StartsWith("___GeneratedEvaluationAssembly___"))
      {
        ourLogger.Trace("Skip assembly " + assemblyFullName);
        return;
      }

      using (myProcessAssemblyLock.UsingWriteLock())
      {
        if (myProcessedAssemblies.Contains(assembly)) return;
        var domainName = assembly.Domain.FriendlyName;
        try
        {
          ourLogger.Trace(string.Format("Process Loaded Assembly: {0} for AppDomain: {1} Started", assemblyName, domainName));
          // Marked before the work so that a failure below still counts as processed and is not
          // retried; a recursive call on the same thread also returns at the re-check.
          myProcessedAssemblies.Add(assembly);

          // Parsed as (UpdateAssemblyFilters(...) || UserAssemblyNames == null) ? "" : "
          // [External]". UpdateAssemblyFilters always runs, and the suffix appears only when it
          // returns false and UserAssemblyNames is non-null.
          var external = Session.UpdateAssemblyFilters(assembly) || Session.UserAssemblyNames == null ? "" : " [External]";
          Session.OnDebuggerOutput(false, "Loaded assembly: " + assembly.Location + external + "\n");

          var relativeFile = assembly.Location;
          // For "Foo.dll" this checks that "Foo.dll.mdb" is absent and "Foo.pdb" exists.
          if (!File.Exists(relativeFile + ".mdb") && File.Exists(Path.ChangeExtension(relativeFile, "pdb")))
          {
            // This warning is for protocol versions below 2.16; nunit.framework and sessions with
            // experimental full-pdb support are exempt.
            if (!Session.VirtualMachine.Version.AtLeast(2, 16) && !ShouldIgnoreFullPdbWarnings(assemblyName) && !Session.IsExperimentalFullPdbSupportEnabled())
            {
              Session.RaiseTargetNotificationSent(new NotificationEventArgs("Debug symbols for assembly '" + assemblyName.Name + "' could not be loaded correctly. " + "Old versions of Mono runtime don't support .pdb files", NotificationType.Warning, NotificationSubject.PartialSupport, false));
            }
          }

          ((SoftDebuggerMethodResolver) Session.Adapter.MethodResolver).ResetCache(assembly.Domain);
          // Raised after the method resolver's cache for this assembly's domain has been reset.
          Session.RaiseModuleLoaded(new ModuleLoadedEventArgs(assemblyName, assembly.Location, domainName, assembly.ManifestModule.ModuleVersionId));

          // Symbol info is fetched or created for the manifest module before breakpoints are bound
          // to that module.
          var symbolReader = Session.AppDomainsManager.GetOrCreateAssemblyInfo(assembly).GetOrCreateModuleInfo(assembly.ManifestModule);
          Session.BreakpointsManager.BindBreakEventsForModule(assembly.ManifestModule, Session.Options.EnableExternalSourceDebug);
          // We prefer using UpdateVersionProtocol in SoftDebuggerSession.BeforeResume, but we keep this code for backward compatibility.
          if (Session.VirtualMachine.Version.AtLeast(2, 16) && symbolReader.Reader != null && ManagedSymbolReaderUtil.IsPdb(symbolReader.Reader) && 
              !ManagedSymbolReaderUtil.IsPortable(symbolReader.Reader) && !ShouldIgnoreFullPdbWarnings(assemblyName) && !Session.IsExperimentalFullPdbSupportEnabled())
          {
            // Reached only on protocol 2.16 or later with a non-portable pdb reader, while the
            // earlier warning needs a version below 2.16, so an assembly gets at most one of the
            // two.
            Session.RaiseTargetNotificationSent(new NotificationEventArgs("Debug symbols for assembly '" + assemblyName.Name + "' could not be loaded correctly. " + "Mono runtime doesn't support the full pdb format.", NotificationType.Warning, NotificationSubject.PartialSupport, true));
          }
        }
        catch (Exception exception)
        {
          ourLogger.Error(exception, string.Format("Process Loaded Assembly: {0} for AppDomain: {1} Failed", assemblyName, domainName));
        }
        finally
        {
          ourLogger.Trace(string.Format("Process Loaded Assembly: {0} for AppDomain: {1} Ended", assemblyName, domainName));
        }
      }
    }

    public void HandleVmStartEvents()
    {
      ourLogger.Trace("HandleVMStartEvents started");
      // Order: mark the session started, report corlib, bind System.Exception break events, fire
      // ProcessStarted, update type-load filters, then run corlib through the normal processing
      // path.
      Session.OnStarted();
      var corlib = Session.VirtualMachine.RootDomain.Corlib;
      ourLogger.Info(string.Format("{0}: {1}, Protocol Version: {2}", nameof(Session.VirtualMachine.Version.VMVersion), Session.VirtualMachine.Version.VMVersion, Session.VirtualMachine.Version));
      Session.RaiseModuleLoaded(new ModuleLoadedEventArgs(corlib.GetName(), corlib.Location, corlib.Domain.FriendlyName, corlib.ManifestModule.ModuleVersionId));
      // With the null check, a corlib lacking System.Exception simply skips that binding.
      var exType = corlib.GetType("System.Exception", false, false);
      if (exType != null)
      {
        Session.BreakpointsManager.BindBreakEventsForType(exType);
      }
      Session.SoftRuntimeEventsManager.ProcessStarted.Fire(Unit.Instance);
      Session.UpdateTypeLoadFilters(Session.BreakpointsManager.BreakEvents);
      ProcessLoadedAssemblyIfNeeded(corlib);
      ourLogger.Trace("HandleVMStartEvents ended");
    }

    public void HandleTypeLoadEvents(TypeLoadEvent @event, out bool typeAlreadyLoaded)
    {
      var type = @event.Type;
      // Set first so the out value is defined even when an exception is caught below.
      typeAlreadyLoaded = false;
      try
      {
        ourLogger.Trace("HandleTypeLoadEvents for type:" + type.FullName + " Started");
        var assembly = type.Assembly;
        ProcessLoadedAssemblyIfNeeded(assembly);

        SoftDebuggerAppDomainsInfoUtil.ProcessType(Session.AppDomainsManager, type);

        ourLogger.Trace("Try bind breakpoints for type: " + type.FullName);
        Session.BreakpointsManager.BindBreakEventsForType(type);
          
        // 1) Breakpoint in a method with DateTime argument.
        // 2) When the breakpoint is hit, `DateTimeKind.Local` property getter -> typeInitializer -> `ProcessFreeThreadItem` on dbgr thread, T0.
        // 3) Before evaluation of the getter, typeInitializer sends type load event.
        // 4) We process it and try to resolve a breakpoint on the method with heavy logic.
        // 5) Next, computation of `DateTimeKind` still uses this thread, getter evaluates and we return result.
        //
        // Instead of a resolve, we can check whether all loaded types are scheduled for initialization -> discard the event.
        // The known type typeInitializer will call breakpoint hit after.
        if (Session.TypeLoadManager.AlreadyLoadedTypes.Contains(type))
        {
          // TypeLoaded still fires below whatever this flag's value is; the caller decides what to
          // do with it.
          typeAlreadyLoaded = true;
        }

        Session.SoftRuntimeEventsManager.TypeLoaded.Fire(@event.Type);
      }
      catch (Exception exception)
      {
        ourLogger.Error(exception, "Failed to HandleTypeLoadEvents for type: " + type.FullName);
      }
      finally
      {
        ourLogger.Trace("HandleTypeLoadEvents for type: " + type.FullName + " Ended");
      }
    }
    
    /// <summary>
    /// Overridable. The default matches case-insensitively, so "NUnit.Framework" is ignored too.
    /// </summary>
    protected virtual bool ShouldIgnoreFullPdbWarnings(System.Reflection.AssemblyName assemblyName)
    {
      return assemblyName.Name.Equals("nunit.framework", StringComparison.OrdinalIgnoreCase);
    }
  }
}
