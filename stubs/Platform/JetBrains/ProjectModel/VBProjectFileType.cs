// Stand-in for the vendor platform's VBProjectFileType: the type of the project's VB files.
namespace JetBrains.ProjectModel
{
  public class VBProjectFileType : KnownProjectFileType
  {
    public static readonly VBProjectFileType Instance = new VBProjectFileType();

    protected VBProjectFileType() : base("VB", ".vb") { }
  }
}
