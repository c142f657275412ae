// Stand-in for the vendor platform's XamlProjectFileType: the type of the project's XAML files.
namespace JetBrains.ProjectModel
{
  public class XamlProjectFileType : KnownProjectFileType
  {
    public static readonly XamlProjectFileType Instance = new XamlProjectFileType();

    protected XamlProjectFileType() : base("XAML", ".xaml") { }
  }
}
