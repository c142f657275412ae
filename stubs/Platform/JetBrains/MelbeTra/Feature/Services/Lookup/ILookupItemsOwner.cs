// Stand-in for the vendor platform's ILookupItemsOwner: what the items of a lookup are shown for.

namespace JetBrains.MelbeTra.Feature.Services.Lookup
{
  public interface ILookupItemsOwner
  {
  }
}
