// Stand-in for the vendor platform's TypeScript language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.JavaScript.LanguageImpl.TypeScript
{
  public class TypeScriptLanguage : KnownLanguage
  {
    public static readonly TypeScriptLanguage Instance = new TypeScriptLanguage();
    protected TypeScriptLanguage() : base("TYPESCRIPT") { }
  }
}
