// Stand-in for the vendor platform's IDependencyDefinition: a property of the items that a bindable
// query depends on, so that the query is evaluated again when it changes.
namespace JetBrains.Application.UI.BindableLinq.Dependencies
{
  public interface IDependencyDefinition
  {
    string PropertyPath { get; }
  }
}
