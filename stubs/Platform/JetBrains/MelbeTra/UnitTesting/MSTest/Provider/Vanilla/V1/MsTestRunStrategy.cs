// Stand-in for the vendor platform's run strategy of MSTest's older (V1) tests: they run in the test agent of a Visual Studio installation, which is not here (Windows only): it refuses.
using System;
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTesting.MSTest.Provider.Vanilla.V1
{
  public class MsTestRunStrategy : IUnitTestRunStrategy
  {
    public Task Run(IUnitTestRun run, ITaskRunnerHostController hostController, IUnitTestResultManager resultManager) =>
      throw new NotSupportedException("MSTest's V1 tests need the test agent of a Visual Studio installation");
  }
}
