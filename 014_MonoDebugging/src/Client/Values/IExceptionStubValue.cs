using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Values
{
  /// <summary>A value that stands for the failure to read one: it shows the exception.</summary>
  public interface IExceptionStubValue : IValue
  {
    [NotNull] Exception Exception { get; }
  }
}
