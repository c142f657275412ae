// Stand-in for the profiling engine's CoreClrArgument: a .NET program that the profiler starts through the dotnet host.
namespace JetBrains.Profiler.Windows.Argument
{
  public class CoreClrArgument : StandaloneArgument
  {
    public string DotNetExecutable { get; set; }
  }
}
