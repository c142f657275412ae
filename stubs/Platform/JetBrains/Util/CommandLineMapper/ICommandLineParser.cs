// Stand-in for the vendor platform's command-line mapper: a command line split into named values.
namespace JetBrains.Util.CommandLineMapper
{
  public interface ICommandLineParser
  {
    /// <summary>The value given for the option, or null when the command line lacks it.</summary>
    string TryGetValue(string name);
  }
}
