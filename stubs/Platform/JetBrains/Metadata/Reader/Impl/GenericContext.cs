// Stand-in for the vendor platform's metadata reader: the generic parameters a signature's !n
// and !!n refer to.
using System;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.Reader.Impl
{
  internal readonly struct GenericContext
  {
    public GenericContext(IMetadataTypeParameter[] typeParameters, IMetadataTypeParameter[] methodParameters)
    {
      TypeParameters = typeParameters ?? Array.Empty<IMetadataTypeParameter>();
      MethodParameters = methodParameters ?? Array.Empty<IMetadataTypeParameter>();
    }

    public IMetadataTypeParameter[] TypeParameters { get; }
    public IMetadataTypeParameter[] MethodParameters { get; }
  }
}
