// Stand-in for the vendor platform's IModuleReferencesResolveStore: how the references between the
// solution's projects resolve.
namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public interface IModuleReferencesResolveStore
  {
  }
}
