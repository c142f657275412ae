// Stand-in for the vendor platform's MsTestAgentInfoProviderBase: where the MSTest test agent of a Visual Studio installation is, which runs MSTest's older tests (Windows only).
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner
{
  public abstract class MsTestAgentInfoProviderBase
  {
    public abstract string InvalidInstallationFolderMessage { get; }
    public abstract FileSystemPath GetInstallationFolder();

    /// <summary>Whether the installation folder holds the test agent.</summary>
    public bool IsValidInstallationFolder()
    {
      var folder = GetInstallationFolder();
      return !folder.IsEmpty && folder.Combine("CommonExtensions").Combine("Microsoft").Combine("TestWindow").ExistsDirectory;
    }
  }
}
