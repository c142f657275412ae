using System;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary>A well-known type of the runtime, made concrete in one app domain, with the calls the debugger makes on it.</summary>
  public abstract class KnownTypeBase<TValue> : IKnownType<TValue> where TValue : class
  {
    protected KnownTypeBase([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain)
    {
      ReifiedType = reifiedType;
      Domain = domain;
    }

    public IReifiedType<TValue> ReifiedType { get; }

    [NotNull] protected IDomainKnownTypes<TValue> Domain { get; }

    /// <summary>The type's method with the name whose parameters have the given full type names (open generic ones by their generic parameter name).</summary>
    [NotNull]
    protected IMetadataMethodLite GetMethod([NotNull] string name, [NotNull] params string[] parameterTypeNames) =>
      ReifiedType.MetadataType.GetMethods().FirstOrDefault(method =>
        method.Name == name &&
        method.Parameters.Length == parameterTypeNames.Length &&
        method.Parameters.Select(p => p.Type.IsGenericParameter ? p.Type.Name : p.Type.FullName).SequenceEqual(parameterTypeNames))
      ?? throw ValueErrors.ValueError($"There is no method {name}({string.Join(", ", parameterTypeNames)}) on {ReifiedType.MetadataType.FullName}");
  }
}
