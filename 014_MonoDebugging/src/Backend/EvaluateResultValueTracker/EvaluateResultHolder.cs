using System;
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.MetadataLite.Services;

namespace Mono.Debugging.Backend.EvaluateResultValueTracker
{
  /// <summary>
  /// The session's last evaluation: its value and type, or the exception it ended with, the app
  /// domain of its frame and the synthetic variables it made. The session's expression evaluators
  /// record each evaluation here; it is shown as the frame's "$result".
  /// </summary>
  [DebuggerSessionComponent]
  public class EvaluateResultHolder<TValue> : IEvaluateResultHolder<TValue>
  {
    private readonly IValueMetadataProvider<TValue> myValueMetadataProvider;

    public EvaluateResultHolder([NotNull] IValueMetadataProvider<TValue> valueMetadataProvider)
    {
      myValueMetadataProvider = valueMetadataProvider;
    }

    public IEvaluateResultHolder<TValue>.SuccessEvalInfo? SuccessEvalResult { get; private set; }

    object IEvaluateResultHolder.SuccessEvalResult => SuccessEvalResult;

    public IEvaluateResultHolder.ExceptionEvalInfo? ExceptionEvalResult { get; private set; }

    public int CreatedSyntheticVariablesCountWithinCall { get; private set; }

    public ulong DomainId { get; private set; }

    public IValue<TValue> Value { get; set; }

    /// <summary>An evaluation starts in the frame: the previous one's result is forgotten.</summary>
    public void OnEvaluationStarted([NotNull] IStackFrame frame)
    {
      SuccessEvalResult = null;
      ExceptionEvalResult = null;
      Value = null;
      CreatedSyntheticVariablesCountWithinCall = 0;
      DomainId = frame.GetAppDomainId();
    }

    public void OnSyntheticVariableCreated() => CreatedSyntheticVariablesCountWithinCall++;

    /// <summary>The evaluation gave the value, of its runtime type.</summary>
    public void OnSucceeded([NotNull] TValue value)
    {
      var typeLite = myValueMetadataProvider.GetValueType(value);
      SuccessEvalResult = new IEvaluateResultHolder<TValue>.SuccessEvalInfo(value, (typeLite as JetMetadataTypeLite)?.MetadataType, typeLite);
    }

    public void OnFailed([NotNull] Exception exception) => ExceptionEvalResult = new IEvaluateResultHolder.ExceptionEvalInfo(exception);
  }
}
