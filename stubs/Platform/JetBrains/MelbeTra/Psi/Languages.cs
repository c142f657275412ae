// Stand-in for the vendor platform's Languages: the languages of the code model that the platform knows, by name.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.VB;

namespace JetBrains.MelbeTra.Psi
{
  public class Languages
  {
    public static readonly Languages Instance = new Languages();
    private readonly List<PsiLanguageType> myLanguages = new List<PsiLanguageType> { CSharpLanguage.Instance, VBLanguage.Instance };

    /// <summary>The language of that name, or null.</summary>
    public PsiLanguageType GetLanguageByName(string name) => myLanguages.FirstOrDefault(language => language.Name == name);
  }
}
