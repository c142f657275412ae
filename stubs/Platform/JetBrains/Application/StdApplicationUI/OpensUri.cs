// Stand-in for the vendor platform's OpensUri: the shell's service that opens a URI (OpensUriEx).
namespace JetBrains.Application.StdApplicationUI
{
  [ShellComponent]
  public class OpensUri
  {
  }
}
