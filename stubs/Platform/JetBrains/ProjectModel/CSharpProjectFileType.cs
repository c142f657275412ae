// Stand-in for the vendor platform's CSharpProjectFileType: the type of the project's C# files.
namespace JetBrains.ProjectModel
{
  public class CSharpProjectFileType : KnownProjectFileType
  {
    public static readonly CSharpProjectFileType Instance = new CSharpProjectFileType();

    protected CSharpProjectFileType() : base("C#", ".cs") { }
  }
}
