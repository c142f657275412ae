// Stand-in for the vendor platform's ILookupWindowManager: the completion lists shown in the editors.
namespace JetBrains.MelbeTra.Feature.Services.Lookup
{
  public interface ILookupWindowManager
  {
  }
}
