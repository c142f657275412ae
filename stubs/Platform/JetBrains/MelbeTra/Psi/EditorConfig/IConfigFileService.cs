// Stand-in for the vendor platform's IConfigFileService: the EditorConfig files that apply to a
// source file (a host; no EditorConfig file is read here).
namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  public interface IConfigFileService
  {
  }
}
