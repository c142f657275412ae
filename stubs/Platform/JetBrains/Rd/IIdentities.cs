// Stand-in for the vendor platform's IIdentities: makes the ids of protocol entities.
namespace JetBrains.Rd
{
  public interface IIdentities
  {
    /// <summary>A new id for an entity created at run time under the given parent.</summary>
    RdId Next(RdId parent);
    RdId Mix(RdId rdId, string tail);
    RdId Mix(RdId rdId, long tail);
  }
}
