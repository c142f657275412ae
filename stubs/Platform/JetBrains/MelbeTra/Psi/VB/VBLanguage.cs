// Stand-in for the vendor platform's VBLanguage: the Visual Basic language of the code model.
namespace JetBrains.MelbeTra.Psi.VB
{
  public class VBLanguage : KnownLanguage
  {
    public static readonly VBLanguage Instance = new VBLanguage();
    protected VBLanguage() : base("VBASIC") { }
  }
}
