using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;

namespace Mono.Debugging.Backend.SyntheticVariable
{
  /// <summary>A variable the debugger holds, not the debuggee: an evaluation's result, the thrown exception, a variable the user made.</summary>
  public interface IImmediateSyntheticVariable<TValue> : IValueReference<TValue> where TValue : class
  {
    /// <summary>The app domain the value lives in.</summary>
    ulong AppDomainId { get; }
  }

  /// <summary>A synthetic variable holding a value of the debuggee, read-only.</summary>
  public class SyntheticVariableReference<TValue> : IImmediateSyntheticVariable<TValue> where TValue : class
  {
    private readonly TValue myValue;
    private readonly IValueRoleFactory<TValue> myRoleFactory;
    private readonly IMetadataType myType;

    public SyntheticVariableReference([NotNull] TValue value, [NotNull] string name, [NotNull] IValueRoleFactory<TValue> roleFactory,
      [NotNull] IMetadataType type, ulong appDomainId)
    {
      myValue = value;
      DefaultName = name;
      myRoleFactory = roleFactory;
      myType = type;
      AppDomainId = appDomainId;
    }

    public ulong AppDomainId { get; }
    public IDebuggerHierarchyObject Parent => null;
    public IMetadataTypeLite DeclaredType => myType.ToLite();
    public string DefaultName { get; }
    public ValueOriginKind OriginKind => ValueOriginKind.Other;
    public ValueFlags DefaultFlags => ValueFlags.None;

    /// <summary>None: the variable is shown in a frame by binding it (<see cref="BoundValueReferenceEx.ToFrameBound{TValue}"/>).</summary>
    public IStackFrame OriginatingFrame => null;

    public bool IsWriteable => false;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    public TValue GetValue(IValueFetchOptions options) => myValue;

    public void SetValue(TValue value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference($"{DefaultName} is read-only");

    public override string ToString() => DefaultName;
  }

  /// <summary>The group of synthetic variables shown among a frame's locals.</summary>
  public sealed class SyntheticVariableGroup : IValueGroup
  {
    private readonly IReadOnlyList<IValueEntity> myVariables;

    public SyntheticVariableGroup([NotNull] IEnumerable<IValueEntity> variables) => myVariables = variables.ToList();

    public string SimpleName => "Synthetic variables";

    public bool IsTop => true;

    public IEnumerable<IValueEntity> GetChildren(IPresentationOptions options, CancellationToken token = default) => myVariables;
  }

  /// <summary>
  /// The synthetic variables of a session: those the evaluations made (by name; a new one of a name
  /// replaces the old), the exception the thread threw (<see cref="ExceptionKey"/>) and the last
  /// evaluation's result (<see cref="ResultKey"/>). The runtime makes the variables of its values.
  /// </summary>
  public abstract class SyntheticVariableManager<TValue> where TValue : class
  {
    public const string ResultKey = "$result";
    public const string ExceptionKey = "$exception";

    private readonly object myLock = new();
    private readonly List<IImmediateSyntheticVariable<TValue>> myVariables = new();

    protected SyntheticVariableManager([NotNull] IValueRoleFactory<TValue> valueRoleFactory, [NotNull] IEvaluateResultHolder<TValue> evaluateResultHolder)
    {
      ValueRoleFactory = valueRoleFactory;
      EvaluateResultHolder = evaluateResultHolder;
    }

    [NotNull] protected IValueRoleFactory<TValue> ValueRoleFactory { get; }

    [NotNull] protected IEvaluateResultHolder<TValue> EvaluateResultHolder { get; }

    /// <summary>Keeps the variable (an evaluation made it), after the others; one of the same name is dropped.</summary>
    public void SetVariable([NotNull] IImmediateSyntheticVariable<TValue> variable)
    {
      lock (myLock)
      {
        myVariables.RemoveAll(x => x.DefaultName == variable.DefaultName);
        myVariables.Add(variable);
      }
      (EvaluateResultHolder as EvaluateResultHolder<TValue>)?.OnSyntheticVariableCreated();
    }

    /// <summary>The variables the evaluations made, in the order they were made, and the exception the frame's thread threw (first).</summary>
    [NotNull]
    public IEnumerable<IImmediateSyntheticVariable<TValue>> GetAll([NotNull] IStackFrame frame)
    {
      if (TryGetThrownException(frame) is { } exception)
        yield return exception;
      List<IImmediateSyntheticVariable<TValue>> variables;
      lock (myLock)
        variables = myVariables.ToList();
      foreach (var variable in variables)
        yield return variable;
    }

    /// <summary>The variable of the name in the frame: the last result, the thrown exception, or one an evaluation made; null when there is none.</summary>
    [CanBeNull]
    public IImmediateSyntheticVariable<TValue> TryGetVariable([NotNull] string name, [NotNull] IStackFrame frame)
    {
      switch (name)
      {
        case ResultKey when EvaluateResultHolder.SuccessEvalResult is { } success:
          return new SyntheticVariableReference<TValue>(success.EvalSuccessValue, ResultKey, ValueRoleFactory, success.EvalSuccessType, EvaluateResultHolder.DomainId);
        case ResultKey when EvaluateResultHolder.ExceptionEvalResult?.EvalException is EvaluatorExceptionThrownException<TValue> thrown:
          return TryGetSyntheticFromEvalException(thrown, out var result) ? result : null;
        case ExceptionKey:
          return TryGetThrownException(frame);
        default:
          lock (myLock)
            return myVariables.LastOrDefault(x => x.DefaultName == name);
      }
    }

    /// <summary>The variable showing the exception an evaluation threw as its result; false when the runtime cannot show it.</summary>
    protected abstract bool TryGetSyntheticFromEvalException([NotNull] EvaluatorExceptionThrownException<TValue> evalException,
      [CanBeNull] out IImmediateSyntheticVariable<TValue> result);

    /// <summary>The variable showing the exception the thread of the frame threw.</summary>
    [NotNull]
    protected abstract IImmediateSyntheticVariable<TValue> CreateSyntheticVariableForThrownException([NotNull] TValue exception, [NotNull] IStackFrame stackFrame);

    private IImmediateSyntheticVariable<TValue> TryGetThrownException(IStackFrame frame) =>
      frame.CallStack.Thread.PhysicalAdapter is IThreadPhysicalAdapter<TValue> thread && thread.GetActiveException() is { } exception
        ? CreateSyntheticVariableForThrownException(exception, frame)
        : null;
  }
}
