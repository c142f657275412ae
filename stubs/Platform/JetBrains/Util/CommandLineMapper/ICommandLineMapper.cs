// Stand-in for the vendor platform's command-line mapper: fills an options class from a parsed
// command line.
namespace JetBrains.Util.CommandLineMapper
{
  public interface ICommandLineMapper<out T>
  {
    /// <summary>The options, or null when a required option is missing or a value does not convert.</summary>
    T Map(ICommandLineParser parser);

    IHelpGenerator HelpGenerator { get; }
  }
}
