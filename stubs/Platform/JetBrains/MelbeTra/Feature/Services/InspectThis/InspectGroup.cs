// Stand-in for the vendor platform's InspectGroup: the groups of the inspect-this menu.

namespace JetBrains.MelbeTra.Feature.Services.InspectThis
{
  public enum InspectGroup
  {
    Usages,
    Hierarchies,
    Other
  }
}
