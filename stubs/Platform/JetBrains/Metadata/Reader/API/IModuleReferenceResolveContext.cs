// Stand-in for the vendor platform's IModuleReferenceResolveContext: the context module references
// are resolved in.
namespace JetBrains.Metadata.Reader.API
{
  public interface IModuleReferenceResolveContext
  {
    /// <summary>The target framework that references resolve for; none for a context of all frameworks.</summary>
    JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFramework => null;
  }
}
