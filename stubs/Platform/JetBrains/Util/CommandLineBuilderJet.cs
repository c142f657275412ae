// Stand-in for the vendor platform's CommandLineBuilderJet: the arguments of a command line, as the
// text that starts the process.
namespace JetBrains.Util
{
  public sealed class CommandLineBuilderJet
  {
    private readonly string myText;

    public CommandLineBuilderJet(string text = "") { myText = text; }

    public static implicit operator string(CommandLineBuilderJet builder) => builder.myText;
    public override string ToString() => myText;
  }
}
