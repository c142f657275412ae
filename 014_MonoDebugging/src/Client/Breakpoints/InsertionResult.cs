/*
 * Holds the outcome of inserting a break event. The first constructor records a success, and the
 * second records a failure with a message and a failure kind.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>What setting a break event in the debuggee gave: its binding, or why there is none.</summary>
  public sealed class InsertionResult<TModule>
  {
    public InsertionResult([NotNull] IBindingBreakEvent<TModule> binding) => Binding = binding;

    public InsertionResult([NotNull] string errorMessage, BreakpointInsertionFailureKind failureKind = BreakpointInsertionFailureKind.Default)
    {
      ErrorMessage = errorMessage;
      FailureKind = failureKind;
    }

    [CanBeNull] public IBindingBreakEvent<TModule> Binding { get; }

    [CanBeNull] public string ErrorMessage { get; }

    public BreakpointInsertionFailureKind FailureKind { get; }

    /// <summary>
    /// Success depends only on Binding. On success, ErrorMessage is null and FailureKind keeps its
    /// type's zero value.
    /// </summary>
    public bool Succeeded => Binding != null;

    public override string ToString() => Succeeded ? $"Bound: {Binding}" : $"Failed ({FailureKind}): {ErrorMessage}";
  }
}
