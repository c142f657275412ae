// Stand-in for the vendor platform's ILookupResolveContext: the context that the items of a lookup are resolved in.

namespace JetBrains.MelbeTra.Feature.Services.Lookup
{
  public interface ILookupResolveContext
  {
  }
}
