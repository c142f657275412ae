using JetBrains.Annotations;
using Mono.Debugging.Marshallable;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary><c>System.Array</c> in one app domain: it makes arrays of a type given as a type object.</summary>
  public sealed class SystemArrayType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    public const string FullName = "System.Array";

    public SystemArrayType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }

    /// <summary>Calls <c>Array.CreateInstance(Type, int)</c>.</summary>
    [NotNull]
    public ICallable<TValue> CreateInstance([NotNull] TValue elementTypeObject, int length) =>
      GetMethod("CreateInstance", "System.Type", "System.Int32")
        .ToCallable(ReifiedType, ValueMarshallers.Value(elementTypeObject), Domain.KnownTypes.ValueFactory.Int(length));
  }
}
