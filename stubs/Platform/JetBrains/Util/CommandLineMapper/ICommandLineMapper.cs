// Stand-in for the vendor platform's ICommandLineMapper: fills an options class from a parsed
// command line through the option attributes on its properties.
namespace JetBrains.Util.CommandLineMapper
{
  public interface ICommandLineMapper<out T>
  {
    // Null when an option is unknown or its value does not convert.
    T Map(ICommandLineParser parser);

    IHelpGenerator HelpGenerator { get; }
  }
}
