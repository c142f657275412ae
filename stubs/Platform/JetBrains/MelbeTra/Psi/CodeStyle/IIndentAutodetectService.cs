// Stand-in for the vendor platform's IIndentAutodetectService: the indent that a file's text shows
// (a host; the code model does no analysis here).
namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public interface IIndentAutodetectService
  {
  }
}
