// Stand-in for the vendor platform's ILogFactory: makes the logging category objects that
// Log.GetLog hands out once it is the default factory.
namespace JetBrains.Diagnostics
{
  public interface ILogFactory
  {
    ILog GetLog(string category);
  }
}
