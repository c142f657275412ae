// Stand-in for the vendor platform's intermediate language's (IL) language of the code model.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.IL
{
  public class ILLanguage : KnownLanguage
  {
    public static readonly ILLanguage Instance = new ILLanguage();
    protected ILLanguage() : base("IL") { }
  }
}
