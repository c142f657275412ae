// Stand-in for the vendor platform's SandBoxContextType: how a sandbox's code sees its context.
namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public enum SandBoxContextType
  {
    Normal,
    Child,
    Replace,
    BASED_ON_IFILE
  }
}
