// Stand-in for the vendor platform's run strategy of MSTest's newer (V2) tests: the MSTest test framework on the VSTest platform, run by dotnet test.
using System;
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTesting.MSTest.Provider.Vanilla.V2
{
  public class MsTestRunStrategy : VsTestRunStrategy
  {
  }
}
