// Stand-in for the vendor platform's ReorderTypeMembers: the code cleanup's option of reordering C# type members.
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup
{
  public static class ReorderTypeMembers
  {
    public static readonly CodeCleanupOptionDescriptor<bool> REORDER_TYPE_MEMBERS_DESCRIPTOR = new CodeCleanupOptionDescriptor<bool>("CSReorderTypeMembers");
  }
}
