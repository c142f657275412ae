// Stand-in for the vendor platform's IHostCommandLine: the command line a host program was started
// with, and the folder it was started in.
namespace JetBrains.Application.Hosting
{
  public interface IHostCommandLine
  {
    string StartupDirectory { get; }
    bool IsKeyDefined(string key);
    string TryGetKeyValue(string key);
  }
}
