// Stand-in for the vendor platform's JavaScript language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.JavaScript.LanguageImpl
{
  public class JavaScriptLanguage : KnownLanguage
  {
    public static readonly JavaScriptLanguage Instance = new JavaScriptLanguage();
    protected JavaScriptLanguage() : base("JAVASCRIPT") { }
  }
}
