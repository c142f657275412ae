// Stand-in for the vendor platform's IDataContext: what an action or a setting is asked in the
// context of (here: the solution it belongs to).
namespace JetBrains.Application.DataContext
{
  public interface IDataContext
  {
    object GetData(string key);
  }
}
