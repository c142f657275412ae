// Stand-in for the vendor platform's InstantiationRequirement: whether the components that
// implement an interface must be created when the container is composed.
namespace JetBrains.Application.Parts
{
  public enum InstantiationRequirement
  {
    Instant,
    NotRequired,
    StaticResolve,
    DemandAtLeastOne,
    /// <summary>Created once the IDE's protocol host has started.</summary>
    START_RDPROTOCOL_FSHOST,
    /// <summary>Created only when a component asks for it by name.</summary>
    EXPLICIT
  }
}
