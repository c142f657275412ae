// Stand-in for the vendor platform's ICommandLine: the keys of a command line (`/Key` or
// `/Key=Value`, also with `--`), looked up without regard to case.
namespace JetBrains.Application.Hosting
{
  public interface ICommandLine
  {
    bool IsKeyDefined(string key);
    string GetValue(string key);
  }
}
