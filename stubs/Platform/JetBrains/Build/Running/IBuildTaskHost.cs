// Stand-in for the vendor build system's IBuildTaskHost: runs the build's tasks (the build server,
// not here).
namespace JetBrains.Build.Running
{
  public interface IBuildTaskHost : JetBrains.Application.Threading.Tasks.ITaskHost
  {
  }
}
