/*
 * Extends metadata type info with the COM interfaces of the type.
 */
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Tools
{
  public interface IComMetadataTypeInfo : IMetadataTypeInfo
  {
    IMetadataClassType[] ComInterfaces { get; }
  }
}
