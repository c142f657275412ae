// Stand-in for the vendor platform's ExtCreationInfo: an extension of the protocol's model made at
// a location, under the entity of the id, with the extension itself where this side holds it.
using JetBrains.Diagnostics;
using JetBrains.Rd.Base;

namespace JetBrains.Rd
{
  public readonly struct ExtCreationInfo
  {
    public ExtCreationInfo(RName name, RdId? id, long hash, RdExtBase ext)
    {
      Name = name;
      Id = id;
      Hash = hash;
      Ext = ext;
    }

    public RName Name { get; }
    public RdId? Id { get; }
    public long Hash { get; }
    public RdExtBase Ext { get; }
  }
}
