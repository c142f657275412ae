// Stand-in for the vendor platform's TypeDependenciesOptions: how a feature asks for the dependencies of types to be shown.
namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDependencies
{
  public class TypeDependenciesOptions
  {
  }
}
