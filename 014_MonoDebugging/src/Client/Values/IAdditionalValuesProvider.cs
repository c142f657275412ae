using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.Values
{
  /// <summary>Adds values of its own (results, synthetic variables, watches) to the ones a frame shows.</summary>
  public interface IAdditionalValuesProvider
  {
    [NotNull] IEnumerable<IValueEntity> GetAdditionalLocals([NotNull] IStackFrame frame, Lifetime lifetime);
  }
}
