// Stand-in for the vendor platform's UniversalModuleReferenceContext: the context that resolves a
// module's references without a target framework of its own.
namespace JetBrains.Metadata.Reader.API
{
  public sealed class UniversalModuleReferenceContext : IModuleReferenceResolveContext
  {
    public static readonly UniversalModuleReferenceContext Instance = new UniversalModuleReferenceContext();

    private UniversalModuleReferenceContext() { }
  }
}
