using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>What a method gives when it ends by throwing: the exception object (and, when the debugger made it, the debugger's exception it stands for).</summary>
  public sealed class ThrownExceptionStackValue : IInterpreterStackValue
  {
    public ThrownExceptionStackValue([NotNull] IInterpreterStackValue exception, [CanBeNull] Exception originalException = null)
    {
      Exception = exception;
      OriginalException = originalException;
    }

    [NotNull] public IInterpreterStackValue Exception { get; }

    [CanBeNull] public Exception OriginalException { get; }

    public IMetadataType Type => Exception.Type;

    public bool IsEquals(IInterpreterStackValue other) => ReferenceEquals(this, other);

    public override string ToString() => $"throw {Type?.FullName}: {OriginalException?.Message}";
  }
}
