// Stand-in for the vendor platform's NuGetLookupMode: what a lookup of a package searches for, a
// package id or any text, and the search term it makes of a query.
namespace JetBrains.ProjectModel.NuGet.PsiSearching
{
  public enum NuGetLookupMode
  {
    Text,
    PackageId
  }

  public static class NuGetLookupModeEx
  {
    /// <summary>The search term of the query: a package id is searched by NuGet's packageid: filter.</summary>
    public static string ToSmartSearchTerm(this NuGetLookupMode mode, string query) =>
      mode == NuGetLookupMode.PackageId ? "packageid:" + query : query;
  }
}
