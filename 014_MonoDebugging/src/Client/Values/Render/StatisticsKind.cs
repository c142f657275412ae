namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>How an evaluation outcome is counted in usage statistics.</summary>
  public enum StatisticsKind
  {
    Success,
    Error,
    ExceptionIsThrown,
    NotSupported,
    TargetInvokeDisabled,
    MethodDisabledToInvoke,
    CrossThreadDependencyRejected
  }
}
