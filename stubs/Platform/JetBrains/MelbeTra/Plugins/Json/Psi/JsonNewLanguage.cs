// Stand-in for the vendor platform's JSON language.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Plugins.Json.Psi
{
  public sealed class JsonNewLanguage : PsiLanguageType
  {
    public static readonly JsonNewLanguage Instance = new JsonNewLanguage();
    private JsonNewLanguage() : base("JSON") { }
  }
}
