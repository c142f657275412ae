/*
 * Wraps an existing value reference by passing it to the base class, and reports the name given to
 * the constructor as its default name.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.SyntheticVariable {
  public class NameBoundValueReference<TValue> : BoundValueReference<TValue> where TValue : class {
    public NameBoundValueReference([NotNull] IValueReference<TValue> originValue, [NotNull] string name) : base(originValue) {
      DefaultName = name;
    }

    public override string DefaultName { get; }
  }
}
