// Stand-in for the vendor platform's IChangeProvider: a model that the change manager tells of the
// changes of the models it depends on.
namespace JetBrains.Application.changes
{
  public interface IChangeProvider
  {
    /// <summary>Handles the changes; returns the provider's own change, or null.</summary>
    object Execute(IChangeMap changeMap);
  }
}
