/*
 * Reacts to soft-debugger runtime events (VM start, assembly load and unload, type load) by
 * reporting modules to the session, binding break events and keeping the per-domain assembly and
 * module info current. Assembly loads on every path go through ProcessLoadedAssemblyIfNeeded,
 * which shares a set of processed assemblies and a write lock with the unload handler so each
 * assembly is handled once until it is unloaded. After an unload the assembly leaves the set, so a
 * later load of it would be processed again. The event handlers log exceptions instead of
 * propagating them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Collections.Synchronized;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using JetBrains.Util.Logging;
using Debugger.Common.Utils;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Soft.Utils;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftAssemblyEventsProcessor
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<SoftAssemblyEventsProcessor>();

    /// <summary>
    /// Membership is decided by MirrorEqualityComparer rather than by the reference of each mirror
    /// object. Entries are added inside the write lock and removed in the unload handler's finally
    /// block.
    /// </summary>
    private readonly SynchronizedSet<AssemblyMirror> myProcessedAssemblies = new SynchronizedSet<AssemblyMirror>(null, MirrorEqualityComparer<Mirror>.Instance);
    /// <summary>
    /// Recursion is allowed, so a nested acquisition of this lock on the same thread does not
    /// throw.
    /// </summary>
    private readonly ReaderWriterLockSlim myProcessAssemblyLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    [Injected]
    public SoftDebuggerSession Session { get; protected internal set; }
    [Injected]
    public Mono.Debugging.Evaluation.RuntimeInvocation.IDebuggerMethodResolver MethodResolver { get; protected internal set; }


    /// <summary>
    /// Each new assembly also triggers a check of its domain's corlib, so that corlib gets
    /// processed for that domain the first time any assembly loads there.
    /// </summary>
    public void HandleAssemblyLoadEvents(AssemblyLoadEvent @event)
    {
      var assembly = @event.Assembly;
      try
      {
        ourLogger.Trace($"HandleAssemblyLoadEvents for assembly: {assembly.GetName()} for AppDomain {assembly.Domain.FriendlyName} started");
        var coreLib = assembly.Domain.Corlib;
        ProcessLoadedAssemblyIfNeeded(assembly);
        ProcessLoadedAssemblyIfNeeded(coreLib);
      }
      catch (Exception e)
      {
        ourLogger.Error(e, $"Failed to HandleAssemblyLoadEvents for assembly: {assembly.GetName()} for AppDomain {assembly.Domain.FriendlyName}");
      }
      finally
      {
        ourLogger.Trace($"HandleAssemblyLoadEvents for assembly: {assembly.GetName()} for AppDomain {assembly.Domain.FriendlyName} Ended");
      }
    }

    /// <summary>
    /// The handler only does work for assemblies that went through ProcessLoadedAssemblyIfNeeded;
    /// others return early.
    /// </summary>
    public void HandleAssemblyUnloadEvents(AssemblyUnloadEvent @event)
    {
      var assembly = @event.Assembly;
      try
      {
        if (!myProcessedAssemblies.Contains(assembly))
          return;
        ourLogger.Trace($"HandleAssemblyUnloadEvents for assembly {assembly} for AppDomain {assembly.Domain.FriendlyName} Started");
        var assemblyLocation = assembly.Location;
        Session.RaiseModuleUnloaded(new ModuleLoadedEventArgs(assembly.GetName(), assemblyLocation, assembly.Domain.FriendlyName, assembly.ManifestModule.ModuleVersionId));


        // remove all unloaded assemblies
        SoftDebuggerAppDomainsInfoUtil.RemoveAssemblyInfo(Session.AppDomainsManager, assembly);

        if (Session.AssemblyFilters != null)
        {
          // The filter entry is found with the list's own equality and removed at most once.
          int i = Session.AssemblyFilters.IndexOf(assembly);
          if (i != -1)
            Session.AssemblyFilters.RemoveAt(i);
        }

        // A null location is shown as "<unknown>".
        Session.OnDebuggerOutput(false, $"Unloaded assembly: {assemblyLocation ?? "<unknown>"}\n");
      }
      catch (Exception e)
      {
        ourLogger.Error(e, "Failed to HandleAssemblyUnloadEvents");
      }
      finally
      {
        ourLogger.Trace("HandleAssemblyUnloadEvents Ended");
        // This runs on the early return as well, where removing an absent entry changes nothing.
        myProcessedAssemblies.Remove(assembly);
      }
    }

    /// <summary>
    /// This is a double-checked pattern. A cheap set lookup without the lock lets most repeat calls
    /// return early, and the second lookup under the write lock stops two threads from both
    /// processing the same assembly.
    /// </summary>
    internal void ProcessLoadedAssemblyIfNeeded(AssemblyMirror assembly)
    {
      if (myProcessedAssemblies.Contains(assembly))
        return;

      var assemblyName = assembly.GetName();
      // Generated evaluation assemblies are never added to the set, so every call for them reaches
      // this check again.
      if (assemblyName.FullName.StartsWith("___GeneratedEvaluationAssembly___"))
      {
        ourLogger.Trace($"Skip assembly {assemblyName.FullName}");
        return;
      }

      using (myProcessAssemblyLock.UsingWriteLock())
      {
        if (myProcessedAssemblies.Contains(assembly))
          return;

        var friendlyName = assembly.Domain.FriendlyName;
        try
        {
          ourLogger.Trace($"Process Loaded Assembly: {assemblyName} for AppDomain: {friendlyName} Started");
          // The assembly is marked before any work, so an exception later in this block is logged
          // and the assembly is not retried on the next call.
          myProcessedAssemblies.Add(assembly);
          // The suffix is empty when UpdateAssemblyFilters returns true. When it returns false,
          // the suffix is " [External]" only if UserAssemblyNames is set, and empty otherwise.
          var isExternal = Session.UpdateAssemblyFilters(assembly) ? "" : Session.UserAssemblyNames != null ? " [External]" : "";
          Session.OnDebuggerOutput(false, $"Loaded assembly: {assembly.Location}{isExternal}\n");

          // Mono supports loading symbols in .pdb format, but the support was added fairly late.
          if (File.Exists(assembly.Location + ".mdb") == false
              && File.Exists(Path.ChangeExtension(assembly.Location, "pdb")) == true
              && Session.VirtualMachine.Version.AtLeast(2, 16) == false
              && ShouldIgnoreFullPdbWarnings(assemblyName) == false
              && Session.IsExperimentalFullPdbSupportEnabled() == false)
          {
            // This warning fires only when a .pdb but no .mdb sits beside the assembly, the
            // runtime protocol is below 2.16 (for example 2.15), NUnit is not involved and the
            // experimental full-pdb support is off.
            Session.RaiseTargetNotificationSent(new NotificationEventArgs($"Debug symbols for assembly '{assemblyName.Name}' could not be loaded correctly. Old versions of Mono runtime don't support .pdb files", NotificationType.Warning, NotificationSubject.Other, false));
          }

          ((RuntimeInvocation.SoftDebuggerMethodResolver)MethodResolver).ResetCache(assembly.Domain);

          Session.RaiseModuleLoaded(new ModuleLoadedEventArgs(assemblyName, assembly.Location, friendlyName, assembly.ManifestModule.ModuleVersionId));

          // The module info created here supplies the symbol Reader that is checked below.
          var debuggerModuleInfo = Session.AppDomainsManager.GetOrCreateAssemblyInfo(assembly).GetOrCreateModuleInfo(assembly.ManifestModule);

          // Break events are bound per manifest module, and EnableExternalSourceDebug is passed
          // through to the binding.
          Session.BreakpointsManager.BindBreakEventsForModule(assembly.ManifestModule, Session.Options.EnableExternalSourceDebug);

          // In Mono.Runtime >= 2.16, pdb and portable pdb are supported. If we get the full
          // pdb format, complain that we got the wrong thing.
          if (Session.VirtualMachine.Version.AtLeast(2, 16) &&
              debuggerModuleInfo.Reader != null &&
              ManagedSymbolReaderUtil.IsPdb(debuggerModuleInfo.Reader) &&
              ManagedSymbolReaderUtil.IsPortable(debuggerModuleInfo.Reader) == false &&
              ShouldIgnoreFullPdbWarnings(assemblyName) == false &&
              Session.IsExperimentalFullPdbSupportEnabled() == false)
          {
            Session.RaiseTargetNotificationSent(new NotificationEventArgs(
              $"Debug symbols for assembly '{assemblyName.Name}' could not be loaded correctly. Mono runtime doesn't support the full pdb format.",
              NotificationType.Warning, NotificationSubject.Other, true));
          }
        }
        catch (Exception e)
        {
          ourLogger.Error(e, $"Process Loaded Assembly: {assemblyName} for AppDomain: {friendlyName} Failed");
        }
        finally
        {
          ourLogger.Trace($"Process Loaded Assembly: {assemblyName} for AppDomain: {friendlyName} Ended");
        }
      }
    }

    /// <summary>
    /// Virtual so subclasses can widen the exemption; by default only "nunit.framework" is exempt,
    /// compared case-insensitively.
    /// </summary>
    protected virtual bool ShouldIgnoreFullPdbWarnings(AssemblyName assemblyName) {
      return assemblyName.Name.Equals("nunit.framework", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Handles VM start in a fixed order. The session is marked started and the root domain's
    /// corlib is reported. Break events on System.Exception are bound and ProcessStarted is fired.
    /// Type-load filters are then refreshed from the current break events, and finally corlib goes
    /// through the normal processed-assembly path.
    /// </summary>
    public void HandleVmStartEvents()
    {
      ourLogger.Trace("HandleVMStartEvents started");
      Session.OnStarted();

      var corlib = Session.VirtualMachine.RootDomain.Corlib;
      ourLogger.Info($"{nameof(Session.VirtualMachine.Version.VMVersion)}: {Session.VirtualMachine.Version.VMVersion}, Protocol Version: {Session.VirtualMachine.Version}");
      Session.RaiseModuleLoaded(new ModuleLoadedEventArgs(corlib.GetName(), corlib.Location, corlib.Domain.FriendlyName, corlib.ManifestModule.ModuleVersionId));

      // With throwOnError false, a missing type gives null, and the exception binding is skipped.
      var exceptionType = corlib.GetType("System.Exception", throwOnError: false, ignoreCase: false);
      if (exceptionType != null)
      {
        Session.BreakpointsManager.BindBreakEventsForType(exceptionType);
      }

      Session.SoftRuntimeEventsManager.ProcessStarted.Fire(Unit.Instance);

      Session.UpdateTypeLoadFilters(Session.BreakpointsManager.BreakEvents);

      ProcessLoadedAssemblyIfNeeded(corlib);
      ourLogger.Trace("HandleVMStartEvents ended");
    }

    /// <summary>
    /// Ensures the type's assembly is processed, records the type in domain info and binds break
    /// events for it. typeAlreadyLoaded becomes true only when the type is in
    /// TypeLoadManager.AlreadyLoadedTypes. It stays false if an exception occurs before that check.
    /// </summary>
    public void HandleTypeLoadEvents(TypeLoadEvent @event, out bool typeAlreadyLoaded)
    {
      var type = @event.Type;
      typeAlreadyLoaded = false;
      try
      {
        ourLogger.Trace($"HandleTypeLoadEvents for type:{type.FullName} Started");
        ProcessLoadedAssemblyIfNeeded(type.Assembly);
        SoftDebuggerAppDomainsInfoUtil.ProcessType(Session.AppDomainsManager, type);

        ourLogger.Trace($"Try bind breakpoints for type: {type.FullName}");
        Session.BreakpointsManager.BindBreakEventsForType(type);

        if (Session.TypeLoadManager.AlreadyLoadedTypes.Contains(type))
          typeAlreadyLoaded = true;

        // TypeLoaded subscribers are notified only after break events are bound, and they are
        // skipped if an earlier step throws.
        Session.SoftRuntimeEventsManager.TypeLoaded.Fire(@event.Type);
      }
      catch (Exception e)
      {
        ourLogger.Error(e, $"Failed to HandleTypeLoadEvents for type: {type.FullName}");
      }
      finally
      {
        ourLogger.Trace($"HandleTypeLoadEvents for type: {type.FullName} Ended");
      }
    }
  }
}
