// Stand-in for the vendor platform's icons of the call hierarchy, by their ids.
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Features.Inspections.Resources
{
  public static class CallHierarchyThemedIcons
  {
    public static class CalledByArrow { public static readonly IconId Id = new IconId("CallHierarchy.CalledByArrow"); }
    public static class CalledArrow { public static readonly IconId Id = new IconId("CallHierarchy.CalledArrow"); }
    public static class CalledVirtualArrow { public static readonly IconId Id = new IconId("CallHierarchy.CalledVirtualArrow"); }
  }
}
