// Stand-in for the vendor platform's SearchDescriptorSectionProvider: the sections that searches add to
// the common ones.
namespace JetBrains.MelbeTra.Feature.Services.Tree.SectionsManagement
{
  public static class SearchDescriptorSectionProvider
  {
    public static readonly GroupingSectionId ObjectExtensions = new GroupingSectionId("ObjectExtensions", 15);
  }
}
