// Stand-in for the vendor platform's LanguageService: the services of a language, among them its
// code formatter, its lexer and its parser.
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi
{
  public abstract class LanguageService
  {
    public abstract ICodeFormatter CodeFormatter { get; }
    public abstract ILexerFactory GetPrimaryLexerFactory();
    public abstract IParser CreateParser(ILexer lexer, IPsiModule module, IPsiSourceFile sourceFile);
  }
}
