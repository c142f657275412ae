// Stand-in for the vendor platform's MelbeTraSettingsVBLanguageLevel: the Visual Basic language level
// that a project's inspections settings choose (Default: the one its language version gives).
namespace JetBrains.MelbeTra.Psi.VB.Impl
{
  public enum MelbeTraSettingsVBLanguageLevel
  {
    Default,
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
