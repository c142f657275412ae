/*
 * Keeps one shared record per pair of target assembly simple name and set of reference paths, and
 * each record lazily builds an isolated assembly load context for its pair. The context is an
 * instance of a subclass of System.Runtime.Loader.AssemblyLoadContext that is emitted at runtime
 * and reached only through reflection; its Load override calls back into
 * AssemblyLoadContextProxy.Load. A caller gets a record from GetOrCreateRecord, then calls Using,
 * which creates the context if needed and attaches the caller's log writers. Disposing the result
 * detaches the writers and starts a one-minute idle timer that may drop the context.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask;

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra;

/// <summary>
/// Holds at most one load-context proxy for one Identity. The static cache shares instances, so
/// repeated tasks with the same target and references reuse one proxy until it has been idle for a
/// minute.
/// </summary>
internal class AssLoaderRecord
{
  // MelbeTra disable once InconsistentNaming
  private readonly struct Identity : IEquatable<Identity>
  {
    /// <summary>
    /// The sort uses a case-insensitive comparer, so lists that differ only in order or letter case
    /// compare equal. For example, {"B.dll","a.dll"} sorts to ["a.dll","B.dll"] and
    /// {"A.dll","b.dll"} sorts to ["A.dll","b.dll"], and Equals treats the two as equal.
    /// </summary>
    public readonly IReadOnlyList<string> ReferencePathsSorted;
    public readonly string                TargetAssemblySimpleName;

    
    public Identity
    (
      string                      targetAssemblySimpleName,
      IReadOnlyCollection<string> pathsReferences
    )
    {
      if (pathsReferences is null)
        throw new ArgumentNullException(nameof(pathsReferences));
      this.TargetAssemblySimpleName = targetAssemblySimpleName ?? throw new ArgumentNullException(nameof(targetAssemblySimpleName));
      // Sorts a new copy, so the caller's collection is not reordered. Duplicates are kept, so two
      // identities match only if their duplicate counts match too.
      var pathsReferencesSorted = new List<string>(pathsReferences);
      pathsReferencesSorted.Sort(StringComparer.InvariantCultureIgnoreCase);
      this.ReferencePathsSorted = pathsReferencesSorted;
    }


    // MelbeTra disable once ArrangeStaticMemberQualifier
    public bool Equals(Identity other)
    {
      if (!string.Equals(this.TargetAssemblySimpleName, other.TargetAssemblySimpleName, StringComparison.InvariantCultureIgnoreCase))
        return false;
      if (this.ReferencePathsSorted.Count != other.ReferencePathsSorted.Count)
        return false;
      // A position-by-position check is enough here because both lists were sorted with the same
      // comparer. The loop walks from the last index down to 0.
      var i = this.ReferencePathsSorted.Count;
      while (i-->0)
      {
        if (!this.ReferencePathsSorted[i].Equals(other.ReferencePathsSorted[i], StringComparison.InvariantCultureIgnoreCase))
          return false;
      }
      return true;
    }

    
    public override bool Equals(object? obj)
    {
      return obj is Identity identity && Equals(identity);
    }

    
    public override int GetHashCode()
    {
      // Uses the same case-insensitive comparer as Equals, so equal identities hash equally. With
      // one path, the hash is h(name)*397 ^ h(path), and the path order is fixed by the sort.
      var hashCode = StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TargetAssemblySimpleName);
      foreach (var path in this.ReferencePathsSorted)
      {
        hashCode *= 397;
        hashCode ^= StringComparer.InvariantCultureIgnoreCase.GetHashCode(path);
      }
      return hashCode;
    }
  }


  /// <summary>
  /// Wraps an instance of the emitted load-context subclass. The subclass routes dependency
  /// resolution to Load below. The proxy also keeps a stack of attached log-writer dictionaries,
  /// and resolution messages are sent to them.
  /// </summary>
  internal class AssemblyLoadContextProxy
  {
    internal AssemblyLoadContextProxy
    (
      string                               name,
      string                               basedir,
      IReadOnlyList<string>                pathsReferences,
      bool                                 isCollectible
    )
    {
      this._basedir = basedir;
      // The key is the file name without its extension, compared without regard to case. If two
      // paths share a simple name, the later path overwrites the earlier one.
      foreach (var pathReference in pathsReferences)
      {
        var assName = Path.GetFileNameWithoutExtension(pathReference);
        this._mapSimpleNameToFullPath[assName] = pathReference;
      }
      // Runs after the map and base directory are set, because the emitted context calls back into
      // Load, which reads them. It also assigns _FLoadFromAssemblyPath.
      this.CreateAssemblyLoadContextStubWithOverride(name, isCollectible);
    }


    /// <summary>
    /// Loads through the emitted context, so the loaded assembly's own dependencies are resolved by
    /// Load below.
    /// </summary>
    public Assembly LoadFromAssemblyPath(string path)
    {
      return this._FLoadFromAssemblyPath(path);
    }


    /// <summary>
    /// Pushes the writer dictionary onto the stack, and the returned disposable removes it again.
    /// The dictionary needs an entry for each severity key used: "L" and "E" here, plus "W" through
    /// LogToAttachedTasks.
    /// </summary>
    public IDisposable UsingLogWriters(IDictionary<string, Action<string>> logwriters)
    {
      int countp;
      lock (this._logwriters)
      {
        this._logwriters.Add(logwriters);
        countp = this._logwriters.Count;
      }
      // Summarises the known paths grouped by directory. For example, C:\a\X.dll and C:\a\Y.dll
      // give "2 assemblies {“X.dll”, “Y.dll”} in directory “C:\a”".
      var assemblies = string.Join("; ", this._mapSimpleNameToFullPath.Values.GroupBy(Path.GetDirectoryName, StringComparer.InvariantCultureIgnoreCase).OrderBy(g => g.Key, StringComparer.InvariantCultureIgnoreCase).Select(g => $"{g.Count():N0} assemblies {{{string.Join(", ", g.Select(s => $"“{Path.GetFileName(s)}”").OrderBy(s => s, StringComparer.InvariantCultureIgnoreCase))}}} in directory “{g.Key}”"));
      logwriters["L"]($"Attached Isolated Assembly Load Context #{this._instance:N0} to the task. There were {countp:N0} outer tasks already attached before us. Known assemblies for resolve: {assemblies}.");
      
      return new AnonymousDisposable(()   =>
      {
        int countm;
        lock (this._logwriters)
        {
          if (this._logwriters.Count > 0)
          {
            if (ReferenceEquals(this._logwriters[this._logwriters.Count-1], logwriters))
              this._logwriters.RemoveAt(this._logwriters.Count-1);
            else
              this._logwriters.Remove(logwriters);                       // attachments should normally unwind in the LIFO fashion, but theoretically someone can detach them in a different order, so handle this situation correctly as well
          }
          else
            logwriters["E"]("Attachment stack unbalanced. There were no attached tasks in this context when we were trying to detach out task.");
          countm = this._logwriters.Count;
        }
        logwriters["L"]($"Detached Isolated Assembly Load Context #{this._instance:N0} from the task. There're {countm:N0} outer tasks still attached.");
      });
    }


    /// <summary>
    /// Emits a subclass of AssemblyLoadContext whose constructor stores a Func&lt;AssemblyName,
    /// Assembly?&gt; in a field and whose protected Load override invokes that field. It then
    /// creates one instance with this.Load as the callback and binds the public
    /// LoadFromAssemblyPath of that instance into _FLoadFromAssemblyPath.
    /// </summary>
    void CreateAssemblyLoadContextStubWithOverride(string name, bool isCollectible)
    {
      // Passing true makes GetType throw if the runtime's core library has no such type.
      var libraryLoadContextType
        = typeof(Assembly)
         .Assembly
         .GetType("System.Runtime.Loader.AssemblyLoadContext", true, false)!;
      // Picks the (string name, bool isCollectible) constructor. Single throws unless exactly one
      // constructor matches.
      var ctor
        = libraryLoadContextType
         .GetConstructors(BindingFlags.Instance | BindingFlags.Public)
         .Where  (ctor => ctor.GetParameters() is { Length:2 } p && p[0].ParameterType == typeof(string) && p[1].ParameterType == typeof(bool))
         .Single ();
      var methodLoadFromAssemblyPath
        = libraryLoadContextType
         .GetMethods(BindingFlags.Instance | BindingFlags.Public)
         .Where(meth => meth.Name == nameof(AssemblyLoadContextProxy.LoadFromAssemblyPath) && meth.GetParameters() is { Length:1 } p && p[0].ParameterType == typeof(string))
         .Single();
      // This non-public Load(AssemblyName) is the resolution hook that the emitted method
      // overrides.
      var virtualLoad
        = libraryLoadContextType
         .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
         .Where(meth => meth.Name == nameof(Assembly.Load) && meth.GetParameters() is { Length:1 } p && p[0].ParameterType == typeof(AssemblyName))
         .Single();
      var assemblyName = new AssemblyName("AssemblyLoadContextDynamic");
      // RunAndCollect lets the runtime collect the dynamic assembly once nothing references it.
      var assemblyBuilder = AssemblyBuilder.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndCollect);
      var moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyName.Name);
      var none = new Type[0];
      var typeBuilder = moduleBuilder.DefineType("AssemblyLoadContextStub", TypeAttributes.Public, libraryLoadContextType, none);
      var callbackFieldBuilder = typeBuilder
                                .DefineField
                                 (
                                   "^",
                                   typeof(Func<AssemblyName, Assembly?>),
                                   FieldAttributes.Private | FieldAttributes.InitOnly | FieldAttributes.NotSerialized
                                 );
      
      var ctorBuilder = typeBuilder
                       .DefineConstructor
                        (
                          MethodAttributes.Public
                        , CallingConventions.Standard
                        , new Type[] { callbackFieldBuilder.FieldType }
                        );
      // nameof(this.Load) yields "Load", the same name as the base hook. Family|Virtual makes the
      // method protected virtual, which DefineMethodOverride needs in order to pair it with
      // virtualLoad.
      var methodLoadBuilder
        = typeBuilder
         .DefineMethod
          (
            nameof(this.Load),
            MethodAttributes.Family | MethodAttributes.Virtual,
            typeof(Assembly),
            new Type[] {typeof(AssemblyName)}
          );
      typeBuilder.DefineMethodOverride(methodLoadBuilder, virtualLoad);

      var ilctor = ctorBuilder.GetILGenerator();
        // {
        ilctor.Emit(OpCodes.Ldarg_0);               // => this
        // The context name is baked into the IL as a literal, so each proxy emits its own type.
        ilctor.Emit(OpCodes.Ldstr, name);           // => this; name
        ilctor.Emit(isCollectible ? OpCodes.Ldc_I4_1 : OpCodes.Ldc_I4_0);           // => this; name: isCollectible
        ilctor.Emit(OpCodes.Call, ctor);            // => ()
        ilctor.Emit(OpCodes.Ldarg_0);               // => this
        ilctor.Emit(OpCodes.Ldarg_1);               // => this; callback
        ilctor.Emit(OpCodes.Stfld, callbackFieldBuilder);    // => ()
        ilctor.Emit(OpCodes.Ret);                   // => ()
        // }


      var ilmethod = methodLoadBuilder.GetILGenerator();
        // {
        ilmethod.Emit(OpCodes.Ldarg_0);                                          // => this
        ilmethod.Emit(OpCodes.Ldfld, callbackFieldBuilder);                      // => callback
        ilmethod.Emit(OpCodes.Ldarg_1);                                          // => callback; assemblyName
        // Returns the callback's result as is. A null result makes the base context fall back to
        // the default context.
        ilmethod.Emit(OpCodes.Callvirt, callbackFieldBuilder.FieldType.GetMethod(nameof(Func<object,object>.Invoke), BindingFlags.Instance | BindingFlags.Public) ?? throw new InvalidOperationException("Cannot find delegate invoke."));    // => result
        ilmethod.Emit(OpCodes.Ret);                                          // => ()
        // }
        
        
      var nat = Activator.CreateInstance(typeBuilder.CreateType(), BindingFlags.Instance | BindingFlags.Public, null, new object[] { new Func<AssemblyName,Assembly?>(this.Load) }, System.Globalization.CultureInfo.InvariantCulture);
      // The bound delegate holds the emitted instance, which keeps the context alive as long as
      // this proxy exists.
      this._FLoadFromAssemblyPath = (Func<string, Assembly>)methodLoadFromAssemblyPath.CreateDelegate(typeof(Func<string, Assembly>), nat);
    }


    /// <summary>
    /// Only a failure in the reference-path branch is caught. A load failure from the base
    /// directory propagates to the caller. "Refused" messages are logged once per full name,
    /// because HashSet.Add returns false for repeats.
    /// </summary>
    Assembly? Load(AssemblyName assemblyName)
    {
      // our logic:
      // - if there is an entry in assembly context, return it
      // - else, if there is an file with the simple name in the base directory, return it
      // - else, defer loading to the main context, explicitly saying: I don't care about you more
      if (this._mapSimpleNameToFullPath.TryGetValue(assemblyName.Name!, out var assemblyFullPathInReferenceSet))
      {
        try
        {
          var ass = this._FLoadFromAssemblyPath(assemblyFullPathInReferenceSet);
          this.LogToAttachedTasks(severity: "L", $"(LM) Isolated Assembly Load Context got a request for loading assembly “{assemblyName.FullName}”. An assembly matching by short name were found in the references paths list at “{assemblyFullPathInReferenceSet}”, yielding “{ass.FullName}”.");
          return ass;
        }
        catch (Exception ex)
        {
          if (this._hashAssembliesRefused.Add(assemblyName.FullName))
            this.LogToAttachedTasks(severity: "W", $"(XM) Isolated Assembly Load Context got a request for loading assembly “{assemblyName.FullName}”. An assembly matching by short name were found in the references paths list at “{assemblyFullPathInReferenceSet}”, but failed to load. {ex.Message}");
          return null;
        }
      }
      else
      {
        // The base directory is the directory of the executing assembly, as passed in by Using.
        // The file name is the simple name plus ".dll".
        var dllpath = Path.Combine(this._basedir, assemblyName.Name + ".dll");
        if (File.Exists(dllpath))
        {
          this.LogToAttachedTasks(severity: "L", $"(LD) Isolated Assembly Load Context got a request for loading assembly “{assemblyName.FullName}”. There is no entry for it in the known assembiles list. An assembly matching by a simple name has been found in the base directory at “{dllpath}”, loading and returning.");
          return this._FLoadFromAssemblyPath(dllpath);
        }
        if (this._hashAssembliesRefused.Add(assemblyName.FullName))
          this.LogToAttachedTasks(severity: "L", $"(XX) Isolated Assembly Load Context got a request for loading assembly “{assemblyName.FullName}”. There is no entry for it in the known assembiles list. And no assembly matching by a simple name in the base directory “{this._basedir}”. Falling back to the main context.");
        return null;
      }
    }


    /// <summary>
    /// The newest writer gets the message unchanged. Every older writer gets it with a suffix. For
    /// example, with three attached writers, index 2 gets the plain text, and indexes 1 and 0 get
    /// the text with the note added.
    /// </summary>
    void LogToAttachedTasks(string severity, string message)
    {
      // The lock is held while the writers run, so messages from concurrent loads do not
      // interleave and the stack cannot change mid-loop.
      lock (this._logwriters)
      {
        if (this._logwriters.Count > 0)
        {
          this._logwriters[this._logwriters.Count - 1][severity](message);
          if (this._logwriters.Count > 1)
          {
            var messageOuterTasks = message + " This load were requested by a nested task rather than by code in this specific task instance.";
            var i = this._logwriters.Count - 1;
            while (i-->0)
              this._logwriters[i][severity](messageOuterTasks);
          }
        }
      }
    }


    readonly string                         _basedir;
    readonly Dictionary<string, string>     _mapSimpleNameToFullPath   = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
    /// <summary>
    /// Uses the default case-sensitive comparer and is keyed by full assembly name, unlike the
    /// case-insensitive path map.
    /// </summary>
    readonly HashSet<string>                _hashAssembliesRefused     = new HashSet<string>();


    static int                                                       _instances;
    /// <summary>
    /// Interlocked gives each proxy a distinct number, starting at 1, even when proxies are created
    /// concurrently.
    /// </summary>
    readonly  int                                                    _instance = Interlocked.Increment(ref _instances);
    readonly  List<IDictionary<string, Action<string>>>              _logwriters = new List<IDictionary<string, Action<string>>>();
    private    Func<string, System.Reflection.Assembly> _FLoadFromAssemblyPath;
  }


  /// <summary>
  /// Guards _assloader and _timeLastUsed.
  /// </summary>
  readonly object _lock = new object();

  AssemblyLoadContextProxy?      _assloader;
  static readonly TimeSpan       TimeUnloadUnused = TimeSpan.FromMinutes(1d);
  readonly        Identity       _identity;
  /// <summary>
  /// Null while a user holds the record; otherwise the time of the last release.
  /// </summary>
  DateTimeOffset?                _timeLastUsed    = DateTimeOffset.Now;
  

  /// <summary>
  /// Records are never removed from this cache; only the proxy inside a record is dropped.
  /// </summary>
  static readonly ConcurrentDictionary<Identity, AssLoaderRecord>
    _cacheAssLoaders = new ConcurrentDictionary<Identity, AssLoaderRecord>();
    
  
  AssLoaderRecord(Identity identity)
  {
    this._identity = identity;
  }


  public static AssLoaderRecord GetOrCreateRecord(string targetAssemblySimpleName, string[] pathsReferences)
  {
    return _cacheAssLoaders.GetOrAdd(new Identity(targetAssemblySimpleName, pathsReferences), c => new AssLoaderRecord(c));
  }


  /// <summary>
  /// isCollectible takes effect only when the proxy is first created. A later call reuses the
  /// existing proxy whatever flag it passes.
  /// </summary>
  internal IDisposable Using(IDictionary<string, Action<string>> logwriters, bool isCollectible, out AssemblyLoadContextProxy loadctx)
  {
    lock (this._lock)
    {
      this._timeLastUsed = null;
      if (this._assloader == null)
        this._assloader = new AssemblyLoadContextProxy(this._identity.TargetAssemblySimpleName, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, this._identity.ReferencePathsSorted, isCollectible);
      var dw = this._assloader.UsingLogWriters(logwriters);
      loadctx = this._assloader;
      return new AnonymousDisposable(()   =>
      {
        dw?.Dispose();
        lock (this._lock)
          this._timeLastUsed = DateTimeOffset.Now;
        // Drops the proxy only if it has been idle for a full minute since this release. A reuse
        // in between sets _timeLastUsed to null, and the lifted comparison is false for null. For
        // example, if the record is released at t=0s, reused at t=30s and released again at t=40s,
        // the check at t=60s sees 20s and keeps the proxy, and the check at t=100s sees 60s and
        // drops it.
        Task.Delay(TimeUnloadUnused).ContinueWith(_ =>
        {
          lock (this._lock)
          {
            if (DateTimeOffset.Now - this._timeLastUsed >= TimeUnloadUnused)
              this._assloader = null;
          }
        });
      });
    }
  }
}
