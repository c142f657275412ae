/*
 * A method parameter's name and lite type, held in a record compared by value.
 */
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  public sealed record JetMetadataParameterLite(string Name, IMetadataTypeLite Type) : IMetadataParameterLite;
}
