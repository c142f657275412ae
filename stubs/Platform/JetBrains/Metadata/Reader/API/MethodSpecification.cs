// Stand-in for the vendor platform's metadata reader: a method together with the type it is
// called on (a generic instance of its declaring type, for one) and its own generic arguments.
using System;

namespace JetBrains.Metadata.Reader.API
{
  public sealed class MethodSpecification
  {
    public MethodSpecification(IMetadataMethod method, IMetadataClassType ownerType = null, IMetadataType[] arguments = null)
    {
      Method = method;
      OwnerType = ownerType ?? method.DeclaringType.ToClassType();
      Arguments = arguments ?? Array.Empty<IMetadataType>();
    }

    public IMetadataMethod Method { get; }

    /// <summary>The type the method is a member of, with the generic arguments it is used with.</summary>
    public IMetadataClassType OwnerType { get; }

    /// <summary>The method's own generic arguments; empty for a method that is not generic.</summary>
    public IMetadataType[] Arguments { get; }

    public override string ToString() => OwnerType.FullName + "::" + Method.Name;
  }
}
