/*
 * Wraps a debugger mirror of a method in the lightweight metadata interface, passing most members
 * straight through. Attributes, parameters and generic arguments are wrapped again on every call.
 * Two wrappers count as equal when their mirrors belong to the same virtual machine and have the
 * same id, so wrappers made separately for one method compare equal, and the hash uses the id
 * alone.
 */
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.MetadataLite.SoftMetadataLite
{
  /// <summary>A method of the virtual machine, read through its mirror.</summary>
  public sealed class SoftMetadataMethodLite : IMetadataMethodLite
  {
    public SoftMetadataMethodLite([NotNull] MethodMirror method) => Mirror = method;

    [NotNull] public MethodMirror Mirror { get; }

    public string Name => Mirror.Name;

    public IMetadataTypeLite OwnerType => Mirror.DeclaringType.ToLite();

    public bool IsStatic => Mirror.IsStatic;

    /// <summary>
    /// A new array of new wrappers on each call; inherited attributes are not included.
    /// </summary>
    public IMetadataCustomAttributeLite[] CustomAttributes =>
      Mirror.GetCustomAttributes(false).Select(x => (IMetadataCustomAttributeLite)new SoftMetadataCustomAttributeLite(x)).ToArray();

    public IMetadataParameterLite[] Parameters =>
      Mirror.GetParameters().Select(x => (IMetadataParameterLite)new SoftMetadataParameterLite(x)).ToArray();

    public IMetadataTypeLite ReturnType => Mirror.ReturnType.ToLite();

    public bool IsGenericMethod => Mirror.IsGenericMethod;

    /// <summary>
    /// Non-generic methods give an empty array instead of asking the mirror.
    /// </summary>
    public IMetadataTypeLite[] GenericArguments => Mirror.IsGenericMethod ? Mirror.GetGenericArguments().Select(x => x.ToLite()).ToArray() : System.Array.Empty<IMetadataTypeLite>();

    public bool IsConstructor => Mirror.IsConstructor;

    public bool IsVirtual => Mirror.IsVirtual;

    public bool IsAbstract => Mirror.IsAbstract;

    public uint MetadataToken => (uint)Mirror.MetadataToken;

    public bool IsPublic => Mirror.IsPublic;

    /// <summary>
    /// Compares the full name of each attribute constructor's declaring type, for example
    /// System.ObsoleteAttribute, exactly and with case.
    /// </summary>
    public bool HasCustomAttribute(string attributeFullName) =>
      Mirror.GetCustomAttributes(false).Any(x => x.Constructor.DeclaringType.FullName == attributeFullName);

    /// <summary>
    /// A non-generic method is its own definition.
    /// </summary>
    public IMetadataMethodLite GetGenericDefinition() => Mirror.IsGenericMethod ? Mirror.GetGenericMethodDefinition().ToLite() : this;

    public IMetadataMethodLite MakeGenericMethod(params IMetadataTypeLite[] arguments) =>
      Mirror.MakeGenericMethod(arguments.Select(x => ((SoftMetadataTypeLite)x).Mirror).ToArray()).ToLite();

    public bool Equals(IMetadataMethodLite other) =>
      other is SoftMetadataMethodLite method && method.Mirror.VirtualMachine == Mirror.VirtualMachine && method.Mirror.Id == Mirror.Id;

    public override bool Equals(object obj) => obj is IMetadataMethodLite other && Equals(other);

    /// <summary>
    /// Equal wrappers share an id, so hashing the id alone agrees with Equals.
    /// </summary>
    public override int GetHashCode() => Mirror.Id.GetHashCode();

    public override string ToString() => Mirror.FullName;
  }
}
