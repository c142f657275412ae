// Stand-in for the vendor platform's VBLanguageLevel: the Visual Basic language level the code model
// reads a file at.
namespace JetBrains.MelbeTra.Psi.VB.Impl
{
  public enum VBLanguageLevel
  {
    VB9,
    VB10,
    VB11,
    VB12,
    VB14,
    VB15,
    VB15_3,
    VB15_5,
    VB16,
    VB16_9
  }
}
