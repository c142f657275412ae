// Stand-in for the vendor platform's MsTestAgentInfoProvider: the test agent of the installation named by the environment (VSINSTALLDIR's Common7/IDE).
using JetBrains.Application;
using JetBrains.Util;
using JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner.Coverage
{
  [ShellComponent]
  public class MsTestAgentInfoProvider : MsTestAgentInfoProviderBase
  {
    public override string InvalidInstallationFolderMessage => "No Visual Studio installation is set for MSTest";

    public override FileSystemPath GetInstallationFolder() =>
      System.Environment.GetEnvironmentVariable("VSINSTALLDIR") is { Length: > 0 } folder ? FileSystemPath.Parse(folder).Combine("Common7").Combine("IDE") : FileSystemPath.Empty;
  }
}
