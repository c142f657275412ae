// Stand-in for the coverage core's console greeting: the name and version of the program, and its
// copyright line (from the entry assembly's attributes; empty where it has none).
using System.Reflection;

namespace JetBrains.dotCover.Shared.ConsoleTools
{
  public static class ConsoleGreeting
  {
    public static string GetGreeting(string entryPointName) =>
      $"{entryPointName} {Assembly.GetEntryAssembly()?.GetName().Version}";

    public static string Copyright =>
      Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? "";
  }
}
