// Stand-in for the vendor platform's AspProjectFileType: the type of a project's ASP.NET pages and
// controls.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Asp
{
  public class AspProjectFileType : KnownProjectFileType
  {
    public static readonly AspProjectFileType Instance = new AspProjectFileType();

    protected AspProjectFileType() : base("ASPX", ".aspx", ".ascx", ".master", ".asax", ".ashx", ".asmx") { }
  }
}
