// Stand-in for the vendor platform's JetHost: where a program that hosts the shell starts
// describing its host.
using JetBrains.Application.Environment.HostParameters;

namespace JetBrains.Application.Environment
{
  public static class JetHost
  {
    public static JetHostParameters New => new JetHostParameters();
  }
}
