// Stand-in for the vendor platform's universal module reference context: resolves references as
// any module of the solution sees them.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.Psi
{
  public sealed class UniversalModuleReferenceContext : IModuleReferenceResolveContext
  {
    public static readonly UniversalModuleReferenceContext Instance = new UniversalModuleReferenceContext();
    private UniversalModuleReferenceContext() { }
  }
}
