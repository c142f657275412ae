// Stand-in for the vendor platform's ICodeInspectionWikiDataProvider: the help pages of inspections, by id.
namespace JetBrains.MelbeTra.Feature.Services.Explanatory
{
  public interface ICodeInspectionWikiDataProvider
  {
    bool TryGetValue(string inspectionId, out string url);
  }
}
