// Stand-in for the vendor platform's EditorConfigService: the kind of the editor configuration files
// whose settings layers it reads.
namespace JetBrains.MelbeTra.Psi.impl.EditorConfig
{
  public class EditorConfigService
  {
  }
}
