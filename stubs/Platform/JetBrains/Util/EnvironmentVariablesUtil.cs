// Stand-in for the vendor platform's environment helpers.
using System;

namespace JetBrains.Util
{
  public static class EnvironmentVariablesUtil
  {
    /// <summary>
    /// The variable as the IDE passes it to a process it starts: a name suffixed with this process's
    /// id wins over the plain name.
    /// </summary>
    public static string GetEnvironmentVariableWithRenameToPidSpecificName(string name) =>
      Environment.GetEnvironmentVariable($"{name}_{Environment.ProcessId}") ?? Environment.GetEnvironmentVariable(name);
  }
}
