/*
 * Runs a task class compiled in the solution, in isolation from the host, and returns what the
 * task's constructor writes into an output list. RunIsolated picks one of two paths. If AppDomain
 * exposes a three-parameter CreateDomain, it uses a proxy instance of this class inside a separate
 * domain; otherwise it uses an assembly load context. Both paths set up severity-keyed log writers
 * that batch messages back through a delegate, make the task's references resolvable, and then
 * call InvokeTaskCtor. The disposables these helpers return are released in reverse order of
 * creation, so the logs are flushed last.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra;

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask
{
  /// <summary>
  /// Derives from MarshalByRefObject so that an instance created in another AppDomain is reached
  /// through a remoting proxy. Calls to RunIsolatedInAppDomain on that proxy therefore execute
  /// inside the isolated domain.
  /// </summary>
  internal class IsolatedExecutionStub : MarshalByRefObject
  {
    /// <summary>
    /// Each entry becomes a key in the case-insensitive writer dictionaries built below, including
    /// the empty one. A task can only log under one of these keys.
    /// </summary>
    public static readonly string[] AllLoggerSeverities = new string[14]
    {
      "E",
      "error",
      "W",
      "warn",
      "warning",
      "",
      "I",
      "N",
      "info",
      "normal",
      "L",
      "low",
      "H",
      "high"
    };

    /// <summary>
    /// Looks for the public static AppDomain.CreateDomain overload with exactly three parameters by
    /// reflection, rather than calling it. This lets the same code choose a path at run time on
    /// runtimes that lack that overload.
    /// </summary>
    internal static bool IsFeatureAppDomain
    {
      get => ((IEnumerable<MethodInfo>) typeof (AppDomain).GetMethods(BindingFlags.Static | BindingFlags.Public)).Where<MethodInfo>((Func<MethodInfo, bool>) (mi => mi.Name == "CreateDomain")).Where<MethodInfo>((Func<MethodInfo, bool>) (mi => mi.GetParameters().Length == 3)).Any<MethodInfo>();
    }

    /// <summary>
    /// Returning null gives the remoting lease an unlimited lifetime, so the proxy held by the
    /// calling domain does not expire during a long task run.
    /// </summary>
    public override object InitializeLifetimeService() => null;

    /// <summary>
    /// Adapts the untyped wrapper into the strongly typed callback handed to four-parameter task
    /// constructors. The five arguments travel as one Tuple, and the result is cast back, so a
    /// reply of any other shape fails with InvalidCastException.
    /// </summary>
    private static Func<string[], string[], IDictionary[], IList<string>[], string[], Tuple<bool, Dictionary<string, Dictionary<string, string>[]>[]>> BuildInParallel(
      InterfaceDelegate.Wrapper fnBuildInParallel)
    {
      return (Func<string[], string[], IDictionary[], IList<string>[], string[], Tuple<bool, Dictionary<string, Dictionary<string, string>[]>[]>>) ((projectFileNames, targetNames, globalProperties, removeGlobalProperties, toolsVersion) => (Tuple<bool, Dictionary<string, Dictionary<string, string>[]>[]>) fnBuildInParallel.Invoke(Tuple.Create<string[], string[], IDictionary[], IList<string>[], string[]>(projectFileNames, targetNames, globalProperties, removeGlobalProperties, toolsVersion)));
    }

    /// <summary>
    /// Batched writers only enqueue; a background thread drains the queue about every 10 ms and
    /// passes the whole batch to the delegate, even when the batch is empty. The returned
    /// disposable stops the thread, joins it, and does one final flush. Then it sets the queue to
    /// null, so callers must finish logging before disposing.
    /// </summary>
    private static IDisposable CreateLogWritersFromDelegateBatched(
      InterfaceDelegate.Wrapper fnLogWriters,
      out IDictionary<string, Action<string>> writers)
    {
      ConcurrentQueue<KeyValuePair<string, string>> queueMessages = new ConcurrentQueue<KeyValuePair<string, string>>();
      // An int rather than a bool because the flag is read and written with Volatile, which keeps
      // the sender thread seeing the stop request from Dispose.
      int isAlive = 1;
      List<KeyValuePair<string, string>> bufferForSending = new List<KeyValuePair<string, string>>();
      Thread threadSendMessages = new Thread((ThreadStart) (() =>
      {
        while (Volatile.Read(ref isAlive) != 0)
        {
          Thread.Sleep(TimeSpan.FromMilliseconds(10.0));
          // The same list is cleared and refilled on every tick. The lock keeps the final flush in
          // Dispose from interleaving with a tick.
          lock (bufferForSending)
          {
            bufferForSending.Clear();
            KeyValuePair<string, string> message;
            while (queueMessages.TryDequeue(out message))
              bufferForSending.Add(message);
            fnLogWriters.Invoke(bufferForSending);
          }
        }
      }));
      threadSendMessages.Start();
      IDisposable disposable = (IDisposable) new AnonymousDisposable((Action) (() =>
      {
        // The flag is cleared first and the thread is joined, so its last tick has completed. The
        // flush below then picks up messages enqueued after that tick.
        Volatile.Write(ref isAlive, 0);
        threadSendMessages.Join();
        lock (bufferForSending)
        {
          bufferForSending.Clear();
          KeyValuePair<string, string> message;
          while (queueMessages.TryDequeue(out message))
            bufferForSending.Add(message);
          fnLogWriters.Invoke(bufferForSending);
        }
        queueMessages = (ConcurrentQueue<KeyValuePair<string, string>>) null;
      }));
      writers = (IDictionary<string, Action<string>>) new Dictionary<string, Action<string>>((IEqualityComparer<string>) StringComparer.InvariantCultureIgnoreCase);
      foreach (string severity in IsolatedExecutionStub.AllLoggerSeverities)
        writers.Add(severity, (Action<string>) (msg => queueMessages.Enqueue(new KeyValuePair<string, string>(severity, msg))));
      return disposable;
    }

    /// <summary>
    /// Unbuffered variant: each message is sent at once as a one-element array on the caller's
    /// thread. The disposable has nothing to release.
    /// </summary>
    private static IDisposable CreateLogWritersFromDelegateImmediate(
      InterfaceDelegate.Wrapper fnLogWriters,
      out IDictionary<string, Action<string>> writers)
    {
      writers = (IDictionary<string, Action<string>>) new Dictionary<string, Action<string>>((IEqualityComparer<string>) StringComparer.InvariantCultureIgnoreCase);
      foreach (string severity in IsolatedExecutionStub.AllLoggerSeverities)
        writers.Add(severity, (Action<string>) (msg => fnLogWriters.Invoke(new KeyValuePair<string, string>[1]
        {
          new KeyValuePair<string, string>(severity, msg)
        })));
      return (IDisposable) new AnonymousDisposable((Action) (() => { }));
    }

    /// <summary>
    /// Gets or creates the domain record keyed by assembly name and path, and marks it in use. It
    /// then instantiates this class inside that domain from this assembly's file, so isolated is a
    /// cross-domain proxy. If creation fails, the use is released before rethrowing; on success the
    /// caller disposes the result to end the use.
    /// </summary>
    private static IDisposable GetIsolatedInstance(
      string targetAssemblySimpleName,
      string pathToTaskAssembly,
      out IsolatedExecutionStub isolated)
    {
      AppDomainRecord record = AppDomainRecord.GetOrCreateRecord(targetAssemblySimpleName, pathToTaskAssembly);
      AppDomain domain;
      IDisposable disposable = record.BeginUse(out domain);
      try
      {
        ObjectHandle instanceFrom = domain.CreateInstanceFrom(typeof (IsolatedExecutionStub).Assembly.Location, typeof (IsolatedExecutionStub).FullName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance, (Binder) null, new object[0], CultureInfo.InvariantCulture, (object[]) null);
        isolated = (IsolatedExecutionStub) instanceFrom.Unwrap();
      }
      catch
      {
        disposable.Dispose();
        throw;
      }
      return disposable;
    }

    /// <summary>
    /// The handler maps a load request to its simple name and looks it up in referencesMap. On a
    /// miss it logs the request and all candidates at "L" and returns null, leaving the runtime's
    /// normal failure in place. Disposing unhooks this exact handler instance.
    /// </summary>
    private static IDisposable InstallAppDomainResolver(
      Dictionary<string, Assembly> referencesMap,
      IDictionary<string, Action<string>> logwriters)
    {
      ResolveEventHandler value = (ResolveEventHandler) ((sender, args) =>
      {
        string name = new AssemblyName(args.Name).Name;
        Assembly assembly;
        referencesMap.TryGetValue(name, out assembly);
        if (assembly == (Assembly) null)
          logwriters["L"]("Task Proxy Assembly Resolver: could not resolve an assembly load request for " + args.Name + " (looking for assembly simple name " + name + ")." + Environment.NewLine + Environment.NewLine + "Candidates:" + Environment.NewLine + string.Join(Environment.NewLine, referencesMap.Select<KeyValuePair<string, Assembly>, string>((Func<KeyValuePair<string, Assembly>, string>) (x => x.Key + ": " + x.Value?.ToString()))));
        return assembly;
      });
      AppDomain.CurrentDomain.AssemblyResolve += value;
      return (IDisposable) new AnonymousDisposable((Action) (() => AppDomain.CurrentDomain.AssemblyResolve -= value));
    }

    /// <summary>
    /// Creates the task and returns paramout, which the task's constructor is expected to fill. The
    /// created instance itself is discarded.
    /// </summary>
    private static List<Dictionary<string, string>> InvokeTaskCtor(
      string pathToTaskAssembly,
      string targetAssemblySimpleName,
      string targetClassSimpleName,
      List<Dictionary<string, string>> paramin,
      Assembly taskAssembly,
      IDictionary<string, Action<string>> logwriters,
      InterfaceDelegate.Wrapper fnBuildInParallel)
    {
      Type taskType;
      try
      {
        // Single throws when no exported type, or more than one, has exactly this name (ordinal,
        // case-sensitive). That error is wrapped with the assembly path to aid diagnosis.
        taskType = ((IEnumerable<Type>) taskAssembly.ExportedTypes).Single<Type>((Func<Type, bool>) (t => string.Equals(t.Name, targetClassSimpleName, StringComparison.Ordinal)));
        logwriters["L"](string.Format("Loaded Task class by simple name {0} as {1}.", targetClassSimpleName, taskType));
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException("Could not load the in-solution-compiled Task class with simple name " + targetClassSimpleName + " in assembly with simple name " + targetAssemblySimpleName + " from the project assembly references, located at " + pathToTaskAssembly + ". " + ex.Message, ex);
      }
      // Chooses the public constructor with the most parameters in the range 1 to 4. For example,
      // with constructors taking 1 and 3 parameters, the 3-parameter one wins and receives inputs,
      // outputs and log writers.
      ConstructorInfo constructorInfo = ((IEnumerable<ConstructorInfo>) taskType.GetConstructors(BindingFlags.Instance | BindingFlags.Public)).Where<ConstructorInfo>((Func<ConstructorInfo, bool>) (c => c.GetParameters().Length >= 1 && c.GetParameters().Length <= 4)).OrderByDescending<ConstructorInfo, int>((Func<ConstructorInfo, int>) (ctor => ctor.GetParameters().Length)).FirstOrDefault<ConstructorInfo>();
      if (constructorInfo == (ConstructorInfo) null)
        throw new InvalidOperationException(string.Format("Found the in-solution-compiled task class “{0}”, but could not find a public instance constructor on it with a suitable number of parameters [{1}…{2}].", taskType.AssemblyQualifiedName, 1, 4));
      // Shared by reference with the constructor; constructors with a single parameter never
      // receive it, so the result stays empty.
      List<Dictionary<string, string>> paramout = new List<Dictionary<string, string>>();
      switch (constructorInfo.GetParameters().Length)
      {
        case 1:
          Activator.CreateInstance(taskType, (object) paramin.ToArray());
          break;
        case 2:
          Activator.CreateInstance(taskType, (object) paramin.ToArray(), (object) paramout);
          break;
        case 3:
          Activator.CreateInstance(taskType, (object) paramin.ToArray(), (object) paramout, (object) logwriters);
          break;
        case 4:
          Activator.CreateInstance(taskType, (object) paramin.ToArray(), (object) paramout, (object) logwriters, (object) IsolatedExecutionStub.BuildInParallel(fnBuildInParallel));
          break;
        default:
          throw new InvalidOperationException(string.Format("Don't know how to handle a ctor with {0:N0} parameters on task “{1}”.", constructorInfo.GetParameters().Length, taskType.AssemblyQualifiedName));
      }
      return paramout;
    }

    /// <summary>
    /// Entry point. On the AppDomain path the two delegates are converted to object handles so they
    /// can cross the domain boundary, and the domain use is released when the call returns or
    /// throws.
    /// </summary>
    internal static List<Dictionary<string, string>> RunIsolated(
      string targetAssemblySimpleName,
      bool isSkipCheckAllReferences,
      string targetClassSimpleName,
      string pathToTaskAssembly,
      List<Dictionary<string, string>> paramin,
      string[] referencesFullPaths,
      InterfaceDelegate fnLogWriters,
      InterfaceDelegate fnBuildInParallel,
      bool isNetCoreAssembliesNonCollectible)
    {
      List<Dictionary<string, string>> valueStructuredByTask;
      if (IsolatedExecutionStub.IsFeatureAppDomain)
      {
        IsolatedExecutionStub isolatedInstance;
        using (IsolatedExecutionStub.GetIsolatedInstance(targetAssemblySimpleName, pathToTaskAssembly, out isolatedInstance))
          valueStructuredByTask = isolatedInstance.RunIsolatedInAppDomain(pathToTaskAssembly, targetAssemblySimpleName, targetClassSimpleName, paramin, referencesFullPaths, isSkipCheckAllReferences, InterfaceDelegateObjectHandle.ToObjectHandle(fnLogWriters), InterfaceDelegateObjectHandle.ToObjectHandle(fnBuildInParallel));
      }
      else
        valueStructuredByTask = IsolatedExecutionStub.RunIsolatedInAssLoader(pathToTaskAssembly, targetAssemblySimpleName, targetClassSimpleName, paramin, referencesFullPaths, isSkipCheckAllReferences, fnLogWriters, fnBuildInParallel, isNetCoreAssembliesNonCollectible);
      return valueStructuredByTask;
    }

    /// <summary>
    /// Executes inside the isolated domain through the proxy. It loads the task assembly, receives
    /// the log and build delegates from their handles, and builds the reference map before
    /// installing the resolver. The resolver is active only while the constructor runs and is
    /// removed before the finally block flushes the batched logs.
    /// </summary>
    private List<Dictionary<string, string>> RunIsolatedInAppDomain(
      string pathToTaskAssembly,
      string targetAssemblySimpleName,
      string targetClassSimpleName,
      List<Dictionary<string, string>> paramin,
      string[] references,
      bool isSkipCheckAllReferences,
      IObjectHandle oProxyLogWriters,
      IObjectHandle oProxyBuildInParallel)
    {
      Assembly taskAssembly = Assembly.LoadFrom(pathToTaskAssembly);
      IDictionary<string, Action<string>> logwriters;
      IDisposable disposable = IsolatedExecutionStub.CreateLogWritersFromDelegateBatched(InterfaceDelegateObjectHandle.Receive(oProxyLogWriters), out logwriters);
      try
      {
        // The map is built eagerly with Assembly.LoadFrom. In full-check mode an unresolvable
        // reference throws here, before the task type is looked at.
        Dictionary<string, Assembly> referencesMap = IsolatedExecutionStub.AssemblyReferencesProcessor.MakeReferencesMapForAssemblyResolver(targetAssemblySimpleName, references, isSkipCheckAllReferences, logwriters, taskAssembly, new IsolatedExecutionStub.AssemblyReferencesProcessor.LoadFromDelegate(Assembly.LoadFrom));
        InterfaceDelegate.Wrapper fnBuildInParallel = InterfaceDelegateObjectHandle.Receive(oProxyBuildInParallel);
        using (IsolatedExecutionStub.InstallAppDomainResolver(referencesMap, logwriters))
          return IsolatedExecutionStub.InvokeTaskCtor(pathToTaskAssembly, targetAssemblySimpleName, targetClassSimpleName, paramin, taskAssembly, logwriters, fnBuildInParallel);
      }
      finally
      {
        disposable?.Dispose();
      }
    }

    /// <summary>
    /// Load-context path. References are resolved by the record for this name and reference list,
    /// not by the map built on the AppDomain path. The collectible flag passed to Using is the
    /// inverse of isNetCoreAssembliesNonCollectible. The task assembly is loaded into that context,
    /// and the context use is released before the logs are flushed.
    /// </summary>
    private static List<Dictionary<string, string>> RunIsolatedInAssLoader(
      string pathToTaskAssembly,
      string targetAssemblySimpleName,
      string targetClassSimpleName,
      List<Dictionary<string, string>> paramin,
      string[] references,
      bool isSkipCheckAllReferences,
      InterfaceDelegate fnLogWriters,
      InterfaceDelegate fnBuildInParallel,
      bool isNetCoreAssembliesNonCollectible)
    {
      IDictionary<string, Action<string>> logwriters;
      IDisposable disposable = IsolatedExecutionStub.CreateLogWritersFromDelegateBatched((InterfaceDelegate.Wrapper) fnLogWriters, out logwriters);
      try
      {
        // Only a warning is logged here; execution then continues without any reference check.
        if (!isSkipCheckAllReferences)
          logwriters["W"]("IsSkipCheckAllReferences is False, this mode is currently not supported in the .NET Core branch, no check will be performed.");
        AssLoaderRecord record = AssLoaderRecord.GetOrCreateRecord(targetAssemblySimpleName, references);
        AssLoaderRecord.AssemblyLoadContextProxy loadContext;
        IDisposable recordUse = record.Using(logwriters, !isNetCoreAssembliesNonCollectible, out loadContext);
        try
        {
          Assembly assembly = loadContext.LoadFromAssemblyPath(pathToTaskAssembly);
          return IsolatedExecutionStub.InvokeTaskCtor(pathToTaskAssembly, targetAssemblySimpleName, targetClassSimpleName, paramin, assembly, logwriters, (InterfaceDelegate.Wrapper) fnBuildInParallel);
        }
        finally
        {
          recordUse?.Dispose();
        }
      }
      finally
      {
        disposable?.Dispose();
      }
    }

    /// <summary>
    /// Builds the simple-name-to-assembly map used by the AppDomain resolver, either by walking the
    /// task assembly's references transitively or by loading every given path.
    /// </summary>
    private static class AssemblyReferencesProcessor
    {
      /// <summary>
      /// Entries are matched with StartsWith against each reference name, so "System.Xml" and
      /// "Microsoft.Build" both count. The set's case-insensitive comparer affects only membership,
      /// not this prefix match.
      /// </summary>
      private static readonly HashSet<string> myWhitelistedReferencePrefixes = new HashSet<string>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase)
      {
        "mscorlib",
        "System",
        "Mono.Security",
        "Accessibility",
        "UIAutomation",
        "WindowsBase",
        "PresentationCore",
        "PresentationFramework",
        "Microsoft",
        "netstandard"
      };

      internal delegate Assembly LoadFromDelegate(string path);

      /// <summary>
      /// Visits each reference name once, using the seen set, which also stops cycles between
      /// assemblies. A match is a path whose file name without extension equals the name, ignoring
      /// case, and the first match wins. Its assembly is loaded, stored under the reference's name
      /// and walked recursively. A reference that is neither allowed by prefix nor found throws,
      /// listing all candidate paths.
      /// </summary>
      private static void CheckReference(
        AssemblyName reference,
        Dictionary<string, Assembly> referencesMap,
        HashSet<string> seenAssemblyNames,
        string[] references,
        string targetAssemblySimpleName,
        IDictionary<string, Action<string>> logwriters,
        LoadFromDelegate loadFromDelegate)
      {
        if (seenAssemblyNames.Contains(reference.Name))
          return;
        // Marked before the prefix test and the search, so a name that later fails or is allowed
        // by prefix is not examined again.
        seenAssemblyNames.Add(reference.Name);
        if (myWhitelistedReferencePrefixes.Any<string>((Func<string, bool>) (x => reference.Name.StartsWith(x))))
        {
          logwriters["L"](string.Format("Task Proxy: assembly reference {0} is white-listed and may not be found in project references.", reference));
          return;
        }
        foreach (string referencePath in references)
        {
          if (string.Equals(Path.GetFileNameWithoutExtension(referencePath), reference.Name, StringComparison.InvariantCultureIgnoreCase))
          {
            logwriters["L"](string.Format("Task Proxy resolved an assembly reference {0} into {1} ({2}).", reference.Name, referencePath, reference));
            Assembly assembly = loadFromDelegate(referencePath);
            referencesMap[reference.Name] = assembly;
            CheckReferences(assembly, referencesMap, seenAssemblyNames, references, logwriters, targetAssemblySimpleName, loadFromDelegate);
            return;
          }
        }
        string message = string.Format("Task Proxy: For task {0} could not resolve a reference {1} ({2}).", targetAssemblySimpleName, reference.Name, reference) + Environment.NewLine + "Most likely you need to add a reference to " + reference.Name + " to your project." + Environment.NewLine + Environment.NewLine + "Candidates: " + Environment.NewLine + string.Join(", " + Environment.NewLine, references);
        throw new Exception(message);
      }

      private static void CheckReferences(
        Assembly assembly,
        Dictionary<string, Assembly> referencesMap,
        HashSet<string> seenAssemblyNames,
        string[] references,
        IDictionary<string, Action<string>> logwriters,
        string targetAssemblySimpleName,
        LoadFromDelegate loadFromDelegate)
      {
        // Logs at "I" the names of this assembly's direct references before checking each of them
        // in order.
        logwriters["I"]("Refs of asm " + assembly.GetName().Name + ": " + string.Join(", ", ((IEnumerable<AssemblyName>) assembly.GetReferencedAssemblies()).Select<AssemblyName, string>((Func<AssemblyName, string>) (name => name.Name))) + ".");
        foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
          CheckReference(reference, referencesMap, seenAssemblyNames, references, targetAssemblySimpleName, logwriters, loadFromDelegate);
      }

      /// <summary>
      /// In checking mode only references reachable from the task assembly get entries, and a
      /// missing one aborts. In skip mode every path is loaded, keyed by file name without
      /// extension. For example, "C:\lib\Foo.Bar.dll" becomes "Foo.Bar", and a later path with the
      /// same key replaces the earlier one.
      /// </summary>
      internal static Dictionary<string, Assembly> MakeReferencesMapForAssemblyResolver(
        string targetAssemblySimpleName,
        string[] references,
        bool isSkipCheckAllReferences,
        IDictionary<string, Action<string>> logwriters,
        Assembly taskAssembly,
        LoadFromDelegate loadFromDelegate)
      {
        // Uses the default case-sensitive comparer, so the resolver finds an entry only when the
        // requested name matches the key's case. The seen set below ignores case.
        Dictionary<string, Assembly> referencesMap = new Dictionary<string, Assembly>();
        HashSet<string> seenAssemblyNames = new HashSet<string>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase);
        logwriters["L"]("Available references: " + Environment.NewLine + string.Join(Environment.NewLine, references));
        if (!isSkipCheckAllReferences)
        {
          CheckReferences(taskAssembly, referencesMap, seenAssemblyNames, references, logwriters, targetAssemblySimpleName, loadFromDelegate);
        }
        else
        {
          foreach (string referencePath in references)
            referencesMap[Path.GetFileNameWithoutExtension(referencePath)] = loadFromDelegate(referencePath);
        }
        return referencesMap;
      }
    }
  }
}
