// Stand-in for the vendor platform's IChangeMap: the changes that the change manager hands on, each
// with the provider that told of it.
namespace JetBrains.Application.changes
{
  public interface IChangeMap
  {
    T GetChange<T>(object provider) where T : class;
  }
}
