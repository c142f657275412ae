// Stand-in for the vendor platform's metadata reader: the identity of a loaded assembly.
using System;

namespace JetBrains.Metadata.Reader.API
{
  public readonly record struct MetadataAssemblyId(Guid Mvid);
}
