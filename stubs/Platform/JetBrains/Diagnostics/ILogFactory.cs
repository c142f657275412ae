// Stand-in for the vendor platform's ILogFactory: hands out the logging categories that
// Log.GetLog returns while it is Log.DefaultFactory.
namespace JetBrains.Diagnostics
{
  public interface ILogFactory
  {
    ILog GetLog(string category);
  }
}
