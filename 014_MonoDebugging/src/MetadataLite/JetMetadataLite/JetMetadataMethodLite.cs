/*
 * Wraps a method as seen from its owner type, optionally with its own type arguments, and derives
 * parameter and return types by substituting both. Owner supplies the type-level mapping and
 * myMethodArguments the method-level one. Substitute merges the two before rewriting each type.
 * GetGenericDefinition and MakeGenericMethod move between the open and instantiated forms while
 * keeping the same owner.
 */
using JetBrains.Metadata.Access;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  /// <summary>
  /// The lite view of a method read by the metadata reader, as a member of a possibly constructed
  /// owner type and possibly instantiated with method type arguments.
  /// </summary>
  public sealed class JetMetadataMethodLite : IMetadataMethodLite
  {
    /// <summary>
    /// Null when the method has not been given type arguments. Its type parameters then stay
    /// unsubstituted, and GenericArguments reports the parameters themselves.
    /// </summary>
    private readonly IMetadataType[] myMethodArguments;

    public JetMetadataMethodLite([NotNull] IMetadataMethod method, [NotNull] JetMetadataTypeLite ownerType, IMetadataType[] methodArguments = null)
    {
      Method = method;
      Owner = ownerType;
      myMethodArguments = methodArguments;
    }

    [NotNull] public IMetadataMethod Method { get; }
    [NotNull] private JetMetadataTypeLite Owner { get; }

    /// <summary>
    /// Adds the method's own parameter-to-argument pairs to the owner's mapping, stopping at the
    /// shorter list, then rewrites the type. Example: for
    /// Dictionary&lt;string,int&gt;.M&lt;U&gt;(U, TKey) made with bool, U becomes bool and TKey
    /// becomes string.
    /// </summary>
    private IMetadataType Substitute(IMetadataType type)
    {
      var substitution = Owner.Substitution;
      if (myMethodArguments != null)
        for (var i = 0; i < Method.TypeParameters.Length && i < myMethodArguments.Length; i++)
          substitution[Method.TypeParameters[i]] = myMethodArguments[i];
      return type.SubstituteGenericArguments(substitution);
    }

    public string Name => Method.Name;
    public IMetadataTypeLite OwnerType => Owner;
    public bool IsStatic => Method.IsStatic;
    /// <summary>
    /// Instance and static constructors are recognized by their metadata names alone.
    /// </summary>
    public bool IsConstructor => Method.Name == ".ctor" || Method.Name == ".cctor";
    public bool IsVirtual => Method.IsVirtual;
    public bool IsAbstract => Method.IsAbstract;
    public uint MetadataToken => Method.Token.Value;
    public bool IsPublic => Method.IsPublic;

    public IMetadataParameterLite[] Parameters =>
      Method.Parameters.Select(x => (IMetadataParameterLite)new JetMetadataParameterLite(x.Name, new JetMetadataTypeLite(Substitute(x.Type)))).ToArray();

    public IMetadataTypeLite ReturnType => new JetMetadataTypeLite(Substitute(Method.ReturnValue.Type));

    public bool IsGenericMethod => Method.TypeParameters.Length > 0;

    /// <summary>
    /// Without method arguments, each type parameter is wrapped as a reference to itself, so an
    /// open method reports its own parameters as its arguments.
    /// </summary>
    public IMetadataTypeLite[] GenericArguments =>
      (myMethodArguments ?? Method.TypeParameters.Select(x => (IMetadataType)new MetadataTypeParameterReferenceType(x)).ToArray())
      .Select(x => (IMetadataTypeLite)new JetMetadataTypeLite(x)).ToArray();

    /// <summary>
    /// The open form drops only the method arguments; the owner, and any substitution it carries,
    /// stays.
    /// </summary>
    public IMetadataMethodLite GetGenericDefinition() => myMethodArguments == null ? this : new JetMetadataMethodLite(Method, Owner);

    /// <summary>
    /// Each argument must be a JetMetadataTypeLite, because it is cast to reach the reader's type.
    /// </summary>
    public IMetadataMethodLite MakeGenericMethod(params IMetadataTypeLite[] arguments) =>
      new JetMetadataMethodLite(Method, Owner, arguments.Select(x => ((JetMetadataTypeLite)x).MetadataType).ToArray());

    public IMetadataCustomAttributeLite[] CustomAttributes => Method.CustomAttributes.Select(x => x.ToLite()).ToArray();

    public bool HasCustomAttribute(string attributeFullName) => Method.HasCustomAttribute(attributeFullName);

    /// <summary>
    /// Methods are equal when they share a metadata token, have equal owners and have the same
    /// generic arguments. List&lt;int&gt;.Add and List&lt;string&gt;.Add therefore differ, because
    /// their owners' full names differ.
    /// </summary>
    public bool Equals(IMetadataMethodLite other) =>
      other is JetMetadataMethodLite jet && jet.Method.Token == Method.Token && Owner.Equals(jet.Owner) &&
      GenericArguments.SequenceEqual(jet.GenericArguments);

    public override bool Equals(object obj) => Equals(obj as IMetadataMethodLite);
    /// <summary>
    /// Hashing on the token alone agrees with Equals, because equal methods always share a token;
    /// all instantiations of one method land in the same bucket.
    /// </summary>
    public override int GetHashCode() => (int)Method.Token.Value;
    public override string ToString() => Owner + "." + Name;
  }
}
