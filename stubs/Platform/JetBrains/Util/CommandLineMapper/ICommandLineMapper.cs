// Stand-in for the vendor platform's ICommandLineMapper: fills an options object from a parsed
// command line.
namespace JetBrains.Util.CommandLineMapper
{
  public interface ICommandLineMapper<out T> where T : class
  {
    /// <summary>The options object, or null when the command line does not fit its options.</summary>
    T Map(ICommandLineParser parser);

    HelpGenerator HelpGenerator { get; }
  }
}
