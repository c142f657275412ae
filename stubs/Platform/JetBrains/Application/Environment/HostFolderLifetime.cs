// Stand-in for the vendor platform's HostFolderLifetime: how long what a host folder holds is kept
// (roaming with the user, local to the machine, or temporary).
namespace JetBrains.Application.Environment
{
  public enum HostFolderLifetime
  {
    Roaming,
    Local,
    Temporary,
    /// <summary>Kept on the machine for every version of the company's hosts.</summary>
    Global,
    PersistentAcrossVersions
  }
}
