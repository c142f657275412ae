// Stand-in for the vendor platform's IModuleReferenceResolveContext: the context module references
// are resolved in.
namespace JetBrains.Metadata.Reader.API
{
  public interface IModuleReferenceResolveContext
  {
  }
}
