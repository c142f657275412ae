/*
 * Holds incoming suspicions until inspection finishes, then links each async state machine
 * MoveNext frame to the method that owns it. While suspicions stream in, every stack frame method
 * is checked once, and MoveNext methods of state machine types are grouped by module under the
 * owner name derived from the type. When the inspector reports Ready, each module's group is
 * matched against that module's methods by full name, and ambiguous groups are settled through the
 * state machine attribute read from the module file. Only after that are the queued suspicions
 * fired, in arrival order, and this resolver's own state switched to Ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DPA.Core.DataCollector.Management.ProcessEvents;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Model.Session;
using DPA.Core.Processing;
using DPA.Core.Session.Metadata;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Session.Impl
{
  public class AsyncMethodOwnerResolver : IAsyncMethodOwnerResolver
  {
    public ISignal<Suspicion> OnSuspicion { get; } = new Signal<Suspicion>(nameof(OnSuspicion));

    [NotNull]
    private readonly IProcessingStatisticsCollector myProcessingStatisticsCollector;
    private readonly IAsyncDataController<ProcessingState> myProcessingStateController = DataProviders.CreateAsync(ProcessingState.Processing);
    /// <summary>
    /// Suspicions are held here so subscribers receive them only after owner methods have been
    /// filled in.
    /// </summary>
    private readonly Queue<Suspicion> mySuspicions = new Queue<Suspicion>();

    /// <summary>
    /// Per module, each unresolved MoveNext method paired with the owner name it should resolve to.
    /// </summary>
    private readonly Dictionary<MetadataModule, List<Tuple<MetadataMethod, string>>> myUnresolvedAsyncMethods =
      new Dictionary<MetadataModule, List<Tuple<MetadataMethod, string>>>();

    private static readonly ILogger ourLogger = Logger.GetLogger<AsyncMethodOwnerResolver>();
    /// <summary>
    /// Example: "Ns.Outer+&lt;DoWork&gt;d__5" gives group 1 "Ns.Outer" and group 2 "DoWork". Names
    /// without the "+&lt;name&gt;d__digits" suffix do not match.
    /// </summary>
    private static readonly Regex ourAsyncStateMachineNameRegex = new Regex(@"^(.*)\+<([^<]+)>d__[0-9]+$");

    public AsyncMethodOwnerResolver(Lifetime lifetime, [NotNull] IInspector inspector, [NotNull] IProcessingStatisticsCollector processingStatisticsCollector)
    {
      myProcessingStatisticsCollector = processingStatisticsCollector ?? throw new ArgumentNullException(nameof(processingStatisticsCollector));
      inspector.OnSuspicion.Advise(lifetime, OnIncomingSuspicion);
      // Resolution and the release of suspicions happen in one batch, triggered by the inspector's
      // first Ready state.
      inspector.ProcessingState.SubscribeFirst(
          lifetime,
          f => f == ProcessingState.Ready,
          _ =>
          {
            OnSuspicionsFinished();
          });
    }

    public IAsyncDataProvider<ProcessingState> ProcessingState => myProcessingStateController;

    private bool TryGetAsyncMethodName(Method method, out string name)
    {
      name = null;
      if (method.NameParts.Name != "MoveNext")
      {
        return false;
      }

      var candidates = ourAsyncStateMachineNameRegex.Matches(method.NameParts.NamespaceAndType);
      if (candidates.Count == 0)
      {
        return false;
      }

      // Joins the declaring type and the method name inside the angle brackets, giving
      // "Ns.Outer.DoWork" for the example above.
      name = candidates[0].Groups[1].Value + "." + candidates[0].Groups[2].Value;
      return true;
    }

    private void OnMethod(MetadataMethod method)
    {
      // The marker lives on the shared method object, so a method seen in many stack traces is
      // queued at most once.
      if (method.OwnerMethodResolverMarker)
      {
        return;
      }

      method.OwnerMethodResolverMarker = true;

      string asyncName;
      if (TryGetAsyncMethodName(method.Method, out asyncName))
      {
        AddUnresolvedMethod(method, asyncName);
      }
    }

    private void AddUnresolvedMethod(MetadataMethod method, string asyncName)
    {
      List<Tuple<MetadataMethod, string>> list;
      if (!myUnresolvedAsyncMethods.TryGetValue(method.MetadataModule, out list))
      {
        list = new List<Tuple<MetadataMethod, string>>();
        myUnresolvedAsyncMethods.Add(method.MetadataModule, list);
      }

      list.Add(Tuple.Create(method, asyncName));
    }

    /// <summary>
    /// Frames are scanned before the suspicion is queued, so every method it references is
    /// considered at resolution time.
    /// </summary>
    private void OnIncomingSuspicion(Suspicion suspicion)
    {
      foreach (var stackFrames in suspicion.RuntimeStackTrace.StackFrames)
      {
        OnMethod(stackFrames.Method);
      }

      mySuspicions.Enqueue(suspicion);
    }

    private void ProcessModule(MetadataModule module, List<Tuple<MetadataMethod, string>> unresolvedMethods)
    {
      // Maps each owner name to a pair of lists: the state machine methods that want it (Item1)
      // and the module methods whose full name equals it (Item2).
      Dictionary<string, Tuple<List<MetadataMethod>, List<MetadataMethod>>> asyncMethods =
        new Dictionary<string, Tuple<List<MetadataMethod>, List<MetadataMethod>>>(unresolvedMethods.Count);
      foreach (var pair in unresolvedMethods)
      {
        Tuple<List<MetadataMethod>, List<MetadataMethod>> candidates;
        if (!asyncMethods.TryGetValue(pair.Item2, out candidates))
        {
          candidates = Tuple.Create(new List<MetadataMethod>(), new List<MetadataMethod>());
          asyncMethods.Add(pair.Item2, candidates);
        }

        candidates.Item1.Add(pair.Item1);
      }

      foreach (var metadataMethod in module.Methods.Select(f => f.Value))
      {
        Tuple<List<MetadataMethod>, List<MetadataMethod>> candidates;
        // Overloads share a full name, so one owner name can collect several candidates here.
        if (asyncMethods.TryGetValue(metadataMethod.Method.NameParts.NamespaceAndType + "." + metadataMethod.Method.NameParts.Name, out candidates))
        {
          candidates.Item2.Add(metadataMethod);
        }
      }

      List<Tuple<List<MetadataMethod>, List<MetadataMethod>>> asyncStateMachine = new List<Tuple<List<MetadataMethod>, List<MetadataMethod>>>();
      foreach (var candidates in asyncMethods.Values)
      {
        if (candidates.Item2.Count == 0)
        {
          // Item1 always has at least one entry, because each dictionary entry is created together
          // with its first method.
          ourLogger.Warn($"Method owner no found for: {module.Path} {candidates.Item1[0].Method.NameParts}");
        }
        else if (candidates.Item2.Count == 1 && candidates.Item1.Count == 1)
        {
          // A unique owner for a unique MoveNext is linked directly, without opening the module
          // file.
          var ownerMethod = candidates.Item2[0];
          var method = candidates.Item1[0];
          // The method is rebuilt with an empty id and the owner attached, which replaces the
          // shared object's Method for every frame that holds it.
          method.Method = new Method(MethodId.Empty, method.Method.Module, method.Method.NameParts, ownerMethod.Method);
        }
        else
        {
          asyncStateMachine.Add(candidates);
        }
      }

      // The module file is opened only when some group is ambiguous, for example two DoWork
      // overloads or two state machines that map to the same name.
      if (asyncStateMachine.Count > 0)
      {
        using (var metadata = new ModuleMetadata(module.Path))
        {
          foreach (var candidates in asyncStateMachine)
          {
            foreach (var ownerMethod in candidates.Item2)
            {
              var stateMachineId = metadata.GetStateMachineAttribute(ownerMethod.MetadataToken);
              foreach (var method in candidates.Item1)
              {
                // A MoveNext is linked to the owner whose state machine attribute equals its own
                // type name.
                if (method.Method.NameParts.NamespaceAndType == stateMachineId)
                {
                  method.Method = new Method(MethodId.Empty, method.Method.Module, method.Method.NameParts, ownerMethod.Method);
                }
              }
            }

            // Methods that matched no owner's attribute keep a null OwnerMethod and are only
            // logged. Their suspicions are still raised.
            foreach (var method in candidates.Item1)
            {
              if (method.Method.OwnerMethod == null)
              {
                ourLogger.Warn($"Method owner no found for: {module.Path} {method.Method.NameParts}");
              }
            }
          }
        }
      }
    }

    private void OnSuspicionsFinished()
    {
      using (myProcessingStatisticsCollector.AsyncResolver())
      {
        foreach (var pair in myUnresolvedAsyncMethods)
        {
          ProcessModule(pair.Key, pair.Value);
        }
      }

      // Raising happens after all modules are processed, so every fired suspicion already carries
      // resolved owners.
      RaiseSuspicions();

      myProcessingStateController.Value = ProcessingState.Ready;
    }

    private void RaiseSuspicions()
    {
      while (mySuspicions.Count > 0)
      {
        OnSuspicion.Fire(mySuspicions.Dequeue());
      }
    }
  }
}
