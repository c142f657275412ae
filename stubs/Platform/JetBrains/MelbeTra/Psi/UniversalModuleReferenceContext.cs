// Stand-in for the vendor platform's UniversalModuleReferenceContext: resolving in no module's context in particular.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.Psi
{
  public sealed class UniversalModuleReferenceContext : IModuleReferenceResolveContext
  {
    public static readonly UniversalModuleReferenceContext Instance = new UniversalModuleReferenceContext();

    private UniversalModuleReferenceContext() { }
  }
}
