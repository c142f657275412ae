using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;
using TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>What a value is (an object, a primitive, a string, an array...) and what can be done with it.</summary>
  public interface IValueRole
  {
    [NotNull] IValueReference ValueReference { get; }

    /// <summary>The runtime type of the value, made concrete in the debuggee.</summary>
    [NotNull] IReifiedType ReifiedType { get; }
  }

  public interface IValueRole<TValue> : IValueRole
  {
    [NotNull] new IValueReference<TValue> ValueReference { get; }

    IValueReference IValueRole.ValueReference => ValueReference;
  }
}
