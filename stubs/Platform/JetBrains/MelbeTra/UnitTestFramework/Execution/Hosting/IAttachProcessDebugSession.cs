// Stand-in for the vendor platform's IAttachProcessDebugSession: a test process that the debugger attaches to.
using System;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public interface IAttachProcessDebugSession : IDisposable
  {
  }
}
