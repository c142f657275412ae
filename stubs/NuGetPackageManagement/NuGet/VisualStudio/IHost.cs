// Stand-in for NuGet's IHost: the console host that runs the package manager's commands.
namespace NuGet.VisualStudio
{
  public interface IHost
  {
  }
}
