// Stand-in for the vendor platform's settings of a command-line parser.
namespace JetBrains.Util.CommandLineMapper.CLI
{
  public class ParserSettings
  {
    public bool UndefinedKeyAsIs { get; private set; }

    /// <summary>Keys that the mapped type does not define are let through instead of failing the mapping.</summary>
    public ParserSettings TreatUndefinedKeyAsIs()
    {
      UndefinedKeyAsIs = true;
      return this;
    }
  }
}
