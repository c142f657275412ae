// Stand-in for the vendor platform's AddReferencesFromRecentLocations: the add-reference dialog's source of recently chosen files.
namespace JetBrains.IDE.AddReference.Sources
{
  public class AddReferencesFromRecentLocations : IAddReferenceSource
  {
  }
}
