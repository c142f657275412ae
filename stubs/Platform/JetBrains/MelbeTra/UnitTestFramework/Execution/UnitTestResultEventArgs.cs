// Stand-in for the vendor platform's UnitTestResultEventArgs: a test whose result in a session changed.
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public sealed class UnitTestResultEventArgs
  {
    public UnitTestResultEventArgs(IUnitTestSession session, IUnitTestElement element, UnitTestResult result)
    {
      Session = session;
      Element = element;
      Result = result;
    }

    public IUnitTestSession Session { get; }
    public IUnitTestElement Element { get; }
    public UnitTestResult Result { get; }
  }
}
