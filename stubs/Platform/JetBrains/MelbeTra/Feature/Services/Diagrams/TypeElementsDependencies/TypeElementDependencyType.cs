// Stand-in for the vendor platform's TypeElementDependencyType: how one type depends on another.
namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies
{
  public enum TypeElementDependencyType
  {
    Aggregation,
    Usages,
    ReturnType,
    Inheritance,
    Injection
  }
}
