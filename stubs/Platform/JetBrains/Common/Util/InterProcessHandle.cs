// Stand-in for the vendor platform's InterProcessHandle: a handle of an object (an open snapshot
// file) and the id of the process that owns it, which another process may use to reach it.
namespace JetBrains.Common.Util
{
  public struct InterProcessHandle
  {
    public static readonly InterProcessHandle Invalid = new InterProcessHandle { Handle = 0, OwnerPid = 0 };

    public int Handle;
    public int OwnerPid;

    public bool IsValid => Handle != 0 && OwnerPid != 0;

    public override string ToString() => IsValid ? $"{Handle} of process {OwnerPid}" : "<invalid handle>";
  }
}
