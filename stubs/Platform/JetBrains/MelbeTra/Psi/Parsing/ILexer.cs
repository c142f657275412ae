// Stand-in for the vendor platform's ILexer: the tokens of a text, one after the other.
namespace JetBrains.MelbeTra.Psi.Parsing
{
  public interface ILexer
  {
    TokenBuffer TokenBuffer { get; }
  }
}
