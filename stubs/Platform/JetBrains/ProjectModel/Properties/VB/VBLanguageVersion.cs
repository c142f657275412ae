// Stand-in for the vendor platform's VBLanguageVersion: the Visual Basic versions a project's
// LangVersion can name, oldest to newest after the two special ones.
namespace JetBrains.ProjectModel.Properties.VB
{
  public enum VBLanguageVersion
  {
    Default,
    Latest,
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
