// Stand-in for the vendor platform's UnitTestHostProviderAttribute: marks a host provider, a shell component.
using System;
using JetBrains.Application;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public class UnitTestHostProviderAttribute : ShellComponentAttribute
  {
  }
}
