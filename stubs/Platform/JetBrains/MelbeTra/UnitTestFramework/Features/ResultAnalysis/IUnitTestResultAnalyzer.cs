// Stand-in for the vendor platform's IUnitTestResultAnalyzer: adds conclusions (why a test failed, where its logs are) to a test's result.
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.ResultAnalysis
{
  public interface IUnitTestResultAnalyzer
  {
    IEnumerable<UnitTestResultConclusion> GetConclusions(IUnitTestElement element, UnitTestResult result, IUnitTestSession session);
  }
}
