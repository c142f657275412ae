/*
 * Runs another MSBuild task, compiled in the same solution, in isolation through
 * IsolatedExecutionStub. Each parameter item becomes a case-insensitive dictionary of escaped
 * metadata, and one extra parameter carries the name of a per-instance named mutex. The task
 * assembly is located among References by simple name. A reference path map is built that prefers
 * items tagged for the current stub runtime. Log writes and parallel build requests from the
 * isolated side return through InterfaceDelegate callbacks to the build engine. Output
 * dictionaries become TaskItems, with their Identity entry used as the item spec.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Microsoft.Build.Framework;
using JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra;

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask
{
  [RunInMTA]
  [SuppressMessage("MelbeTra", "PossibleMultipleEnumeration")]
  public class ProxyToSolutionCompiledTask : MarshalByRefObject, ITask, ICancelableTask
  {
    /// <summary>
    /// Marks references meant for one stub runtime only. Its value is trimmed and compared
    /// case-insensitively with NetCore or NetFX.
    /// </summary>
    public static readonly string Metadata_StubRuntime = "StubRuntime";

    public static readonly string MetadataValue_NetCore = "NetCore";

    public static readonly string MetadataValue_NetFX = "NetFX";

    /// <summary>
    /// These built-in metadata are not part of the custom metadata clone, so they are copied into
    /// each item dictionary explicitly.
    /// </summary>
    public static readonly string[] SpecialMetadataPassedIn = new string[] {"Identity", "FullPath"};

    private Mutex _mutexLifetime;
    /// <summary>
    /// A new GUID per instance gives every task instance its own mutex name.
    /// </summary>
    private readonly string TaskLifetimeMutexName = "ProxyToSolutionCompiledTask.Lifetime." + Guid.NewGuid().ToString("N").ToUpperInvariant();

    public ProxyToSolutionCompiledTask()
    {
      // The mutex is owned from construction. It is released and dropped in Execute's finally
      // block or in Cancel, after which Execute returns false.
      _mutexLifetime = new Mutex(initiallyOwned: true, name: TaskLifetimeMutexName);
    }
    
    public bool IsNetCoreAssembliesNonCollectible { get; set; }

    public bool IsSkipCheckAllReferences { get; set; }

    [Required]
    public ITaskItem[] Parameters { get; set; }

    [Required]
    public ITaskItem[] References { get; set; }

    [Output]
    public ITaskItem[] Returns { get; set; }

    [Required]
    public string TargetAssemblySimpleName { get; set; }

    [Required]
    public string TargetClassSimpleName { get; set; }
    
    /// <summary>
    /// A null lease means the remoting lifetime of this object never expires while it is used
    /// across AppDomains.
    /// </summary>
    public override object InitializeLifetimeService() => null;

    #region ITask

    IBuildEngine ITask.BuildEngine { get; set; }

    void ICancelableTask.Cancel()
    {
      try { _mutexLifetime?.ReleaseMutex(); }
      catch {}

      _mutexLifetime = null;
    }

    /// <summary>
    /// Values come out escaped either way: ITaskItem2 supplies escaped metadata directly, while raw
    /// values from other items are escaped here. Keys are case-insensitive, and Identity or
    /// FullPath overwrite any custom entry of the same name.
    /// </summary>
    private static Dictionary<string,string> ConvertTaskItemToDictionary(ITaskItem item, IBuildEngine engine)
    {
      ITaskItem2 itemWithEscaping = item as ITaskItem2;
      IDictionary customMetadata = itemWithEscaping != null ? itemWithEscaping.CloneCustomMetadataEscaped() : item.CloneCustomMetadata();
      Dictionary<string, string> ret = new Dictionary<string, string>(
        customMetadata.Count + SpecialMetadataPassedIn.Length, System.StringComparer.InvariantCultureIgnoreCase);

      foreach ( DictionaryEntry cm in customMetadata )
      {
        string value = (string) cm.Value;
        if (itemWithEscaping == null) value = EscapingUtilities.Escape(value);

        ret[(string) cm.Key] = value;
      }

      foreach ( string meta in SpecialMetadataPassedIn )
        ret[meta] = itemWithEscaping != null ? itemWithEscaping.GetMetadataValueEscaped(meta) : EscapingUtilities.Escape(item.GetMetadata(meta));

      return ret;
    }

    private static IDictionary<string,Action<string>> CreateLogWritersFromRawEngine(IBuildEngine buildengine, string senderName)
    {
      Dictionary<string,Action<string>> dict = new Dictionary<string, Action<string>>(
        System.StringComparer.InvariantCultureIgnoreCase);

      // Adds one writer per severity, each forwarding to LogMessageToRawEngine with that severity
      // and sender.
      foreach ( string severity in IsolatedExecutionStub.AllLoggerSeverities )
      {
        dict.Add(severity, msg => LogMessageToRawEngine(severity, msg, senderName, buildengine));
      }

      return dict;
    }

    bool ITask.Execute()
    {
      try
      {
        // After Cancel or a previous Execute the mutex is null, so the task refuses to run and
        // reports failure.
        if (_mutexLifetime == null)
          return false;

        Returns = ExecuteCore(
          Parameters, References, TargetAssemblySimpleName, IsSkipCheckAllReferences, TargetClassSimpleName, TaskLifetimeMutexName, 
          (IBuildEngine3) ((ITask) this).BuildEngine,
          isNetCoreAssembliesNonCollectible: IsNetCoreAssembliesNonCollectible);
        return true;
      }
      catch ( Exception ex )
      {
        // Any failure, including a failure to resolve the assembly, is logged as one error with
        // the full exception text, and Returns is left unchanged.
        LogError(ex.ToString());
        return false;
      }
      finally
      {
        try { _mutexLifetime?.ReleaseMutex(); }
        catch {}

        _mutexLifetime = null;
      }
    }

    
    private static ITaskItem[] ExecuteCore(
      ITaskItem[] parameters, ITaskItem[] references, 
      string targetAssemblySimpleName, bool isSkipCheckAllReferences, string targetClassSimpleName,
      string taskLifetimeMutexName, IBuildEngine3 engine3,
      bool isNetCoreAssembliesNonCollectible)
    {
      // The extra dictionary passes the mutex name as the Identity of a parameter named
      // TaskLifetimeMutexName.
      List<Dictionary<string, string>> dictparameters = parameters.Select(item => ConvertTaskItemToDictionary(item, engine3)).ToList();
      dictparameters.Add(
        new Dictionary<string, string> {{"ParameterName", "TaskLifetimeMutexName"}, {"Identity", taskLifetimeMutexName}});

      string pathToTaskAssembly;
      try
      {
        // Single throws for zero matches or for several matches. For example, references Foo.dll
        // and foo.exe both match "Foo" case-insensitively. Both cases are rethrown as the
        // InvalidOperationException below.
        pathToTaskAssembly = references.Single(item => string.Equals(
          System.IO.Path.GetFileNameWithoutExtension(item.ItemSpec), targetAssemblySimpleName, 
          System.StringComparison.InvariantCultureIgnoreCase)).ItemSpec;

        LogMessage(MessageImportance.Low, 
          $"Resolved Task assembly by simple name {targetAssemblySimpleName} as a project assembly reference at {pathToTaskAssembly}.", engine3);
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException(
          $"Could not resolve the in-solution-compiled Task assembly by simple name {targetAssemblySimpleName} among the project assembly references. " +
          $"Make sure that the task consuming project references the task producing project so that it could be resolved correctly, and does it once. {ex.Message}", ex);
      }
      
      // The map is keyed by file name without extension. References without StubRuntime go in
      // first, and references whose StubRuntime matches the current runtime then overwrite entries
      // of the same name. For example, a plain Bar.dll and a Bar.dll tagged NetFX under the
      // AppDomain feature leave the NetFX path. References tagged for the other runtime are never
      // added.
      Dictionary<string,string> mapReferencePath = new Dictionary<string, string>(System.StringComparer.InvariantCultureIgnoreCase);
      foreach ( string refpath in references.Where(x => string.IsNullOrWhiteSpace(x.GetMetadata(Metadata_StubRuntime))).Select(x => x.GetMetadata("FullPath")) )
        mapReferencePath[System.IO.Path.GetFileNameWithoutExtension(refpath)] = refpath;
      
      string sStubRuntimeValue = IsolatedExecutionStub.IsFeatureAppDomain ? MetadataValue_NetFX : MetadataValue_NetCore;
      foreach ( string refpath in references.Where(x => string.Equals(x.GetMetadata(Metadata_StubRuntime).Trim(), sStubRuntimeValue, System.StringComparison.InvariantCultureIgnoreCase)).Select(x => x.GetMetadata("FullPath")) )
        mapReferencePath[System.IO.Path.GetFileNameWithoutExtension(refpath)] = refpath;

      string[] fixuppedReferences = mapReferencePath.Values.ToArray();
      
      var outparameters = IsolatedExecutionStub.RunIsolated(
        targetAssemblySimpleName, isSkipCheckAllReferences, targetClassSimpleName, pathToTaskAssembly, 
        dictparameters, fixuppedReferences, 
        WrapWriteToLog(engine3, targetClassSimpleName), WrapBuildInParallel(engine3), 
        isNetCoreAssembliesNonCollectible);

      // Each output dictionary must contain Identity, which becomes the item spec. The whole
      // dictionary is handed to the TaskItem constructor as metadata.
      var ret = outparameters.Select(param => {
        string identity;
        if (!param.TryGetValue("Identity", out identity))
          throw new Exception(
            "There is an out-parameter of the task which does not specify the Identity metadata, hence there is no item spec for the task item.");

        return new TaskItem(identity, param);
      }).Cast<ITaskItem>().ToArray();
      
      return ret;
    }

    ITaskHost ITask.HostObject { get; set; }

    #endregion

    private void LogError(string text)
    {
      ((ITask)this).BuildEngine.LogErrorEvent(new BuildErrorEventArgs(null, null, null, 0, 0, 0, 0, 
        text, null, null));
    }

    private static void LogMessage(MessageImportance imp, string text, IBuildEngine engine)
    {
      engine.LogMessageEvent(new BuildMessageEventArgs(text, null, null, imp));
    }

    /// <summary>
    /// Severity names are matched case-sensitively. "E"/"error" log errors, "W"/"warn"/"warning"
    /// log warnings, "H"/"high" log high-importance messages, and "L"/"low" log low-importance
    /// messages. Any other value, including an empty one, logs a normal message. Every branch
    /// except low first tries to parse the text as a canonical error line.
    /// </summary>
    private static void LogMessageToRawEngine(string severity, string msg, string senderName, IBuildEngine buildengine)
    {
      switch ( severity )
      {
      case "E":
      case "error":
        if (!TryLogCanonicalError(msg))
          buildengine.LogErrorEvent(new BuildErrorEventArgs(null, null, null, 0, 0, 0, 0, msg, null, null));
        break;

      case "W":
      case "warn":
      case "warning":
        if (!TryLogCanonicalError(msg))
          buildengine.LogWarningEvent(new BuildWarningEventArgs(null, null, null, 0, 0, 0, 0, msg, null, null));
        break;

      case "":
      case "I":
      case "N":
      case "info":
      case "normal":
      default:
        if (!TryLogCanonicalError(msg))
          buildengine.LogMessageEvent(new BuildMessageEventArgs(msg, null, null, MessageImportance.Normal));
        break;

      case "L":
      case "low":
        buildengine.LogMessageEvent(new BuildMessageEventArgs(msg, null, null, MessageImportance.Low));
        break;

      case "H":
      case "high":
        if (!TryLogCanonicalError(msg))
          buildengine.LogMessageEvent(new BuildMessageEventArgs(msg, null, null, MessageImportance.High));
        break;
      }


      bool TryLogCanonicalError(string textline)
      {
        CanonicalError.Parts parts = CanonicalError.Parse(textline);
        if (parts == null)
          return false;

        string origin = parts.origin;
        if (origin == null || origin.Length == 0)
          origin = buildengine.ProjectFileOfTaskNode;

        switch ( parts.category )
        {
        case CanonicalError.Parts.Category.Error:
          buildengine.LogErrorEvent(new 
            BuildErrorEventArgs(parts.subcategory, parts.code, origin, parts.line, parts.column, parts.endLine, parts.endColumn, parts.text, null, senderName, DateTime.UtcNow));
          break;
        case CanonicalError.Parts.Category.Warning:
          buildengine.LogWarningEvent(new 
            BuildWarningEventArgs(parts.subcategory, parts.code, origin, parts.line, parts.column, parts.endLine, parts.endColumn, parts.text, null, senderName, DateTime.UtcNow));
          break;
        default:
          ErrorUtilities.VerifyThrow(false, "Impossible canonical part.");
          break;
        }

        return true;
      }
    }

    /// <summary>
    /// The callback expects a five-item tuple matching BuildProjectFilesInParallel's arguments and
    /// always asks for target outputs. Each project's outputs are mapped from target name to
    /// converted item dictionaries, and the callback returns the overall result paired with those
    /// arrays.
    /// </summary>
    private static InterfaceDelegate WrapBuildInParallel(IBuildEngine3 engine3)
    {
      return new InterfaceDelegate(ofpar => {
        var par = (Tuple<string[], string[], IDictionary[], IList<string>[], string[]>) ofpar;
        var execres = engine3.BuildProjectFilesInParallel(par.Item1, par.Item2, par.Item3, par.Item4, par.Item5, true);

        Dictionary<string, Dictionary<string, string>[]>[] itemout = execres.TargetOutputsPerProject.Select(mapTargetToItems =>
        {
          Dictionary<string, Dictionary<string, string>[]> ret = new Dictionary<string, Dictionary<string, string>[]>(
            mapTargetToItems.Count, System.StringComparer.InvariantCultureIgnoreCase);
          foreach ( var kv in mapTargetToItems )
            ret.Add(kv.Key, kv.Value.Select(item => ConvertTaskItemToDictionary(item, engine3)).ToArray());
          return ret;
        }).ToArray();

        return Tuple.Create(execres.Result, itemout);
      });
    }

    /// <summary>
    /// The callback receives severity and message pairs, logs each one in order and always returns
    /// null.
    /// </summary>
    private static InterfaceDelegate WrapWriteToLog(IBuildEngine2 engine, string sendername)
    {
      return new InterfaceDelegate((object o) =>
      {
        foreach ( var x in ((IEnumerable<KeyValuePair<string,string>>) o) )
        {
          LogMessageToRawEngine(x.Key, x.Value, sendername, engine);
        }

        return null;
      });
    }
  }
}
