// Stand-in for the vendor platform's IAssemblyInfoDatabase: the cache of the assemblies' metadata
// on disk.
namespace JetBrains.Application.Infra
{
  public interface IAssemblyInfoDatabase
  {
  }
}
