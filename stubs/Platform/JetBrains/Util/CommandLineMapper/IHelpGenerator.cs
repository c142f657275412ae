// Stand-in for the vendor platform's command-line mapper: the usage text of an options class.
namespace JetBrains.Util.CommandLineMapper
{
  public interface IHelpGenerator
  {
    string GenerateHelp();
  }
}
