// Stand-in for the vendor platform's IHelpGenerator: the usage text of an options class.
namespace JetBrains.Util.CommandLineMapper
{
  public interface IHelpGenerator
  {
    string GenerateHelp();
  }
}
