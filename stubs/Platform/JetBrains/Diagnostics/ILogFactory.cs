// Stand-in for the vendor platform's ILogFactory: what hands out the logging categories.
namespace JetBrains.Diagnostics
{
  public interface ILogFactory
  {
    ILog GetLog(string category);
  }
}
