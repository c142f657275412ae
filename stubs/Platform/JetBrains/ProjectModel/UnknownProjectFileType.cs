// Stand-in for the vendor platform's UnknownProjectFileType: the type of a file that no other type
// claims.
namespace JetBrains.ProjectModel
{
  public class UnknownProjectFileType : ProjectFileType
  {
    public static readonly UnknownProjectFileType Instance = new UnknownProjectFileType();

    private UnknownProjectFileType() : base("Unknown") { }
  }
}
