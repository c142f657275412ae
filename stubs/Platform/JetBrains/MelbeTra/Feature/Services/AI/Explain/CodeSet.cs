// Stand-in for the vendor platform's CodeSet: code of a source file that the AI assistant is given.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public class CodeSet
  {
    public CodeSet(IPsiSourceFile psiSourceFile, string code)
    {
      PsiSourceFile = psiSourceFile;
      Code = code;
    }

    public IPsiSourceFile PsiSourceFile { get; }
    public string Code { get; }
  }
}
