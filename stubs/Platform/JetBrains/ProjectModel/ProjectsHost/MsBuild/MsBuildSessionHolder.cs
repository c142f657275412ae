// Stand-in for the vendor platform's MsBuildSessionHolder: the solution's session with MSBuild, in
// which its projects are read and written. The stand-in reads each project through the SDK's
// MSBuild in a process of its own, so the session it holds (from its creation until the solution
// closes) has no worker process that could end.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [ProjectsHostComponent]
  public class MsBuildSessionHolder
  {
    public MsBuildSessionHolder(Lifetime lifetime)
    {
      SessionProperty = new Property<MsBuildProjectModelSession>("MsBuildSessionHolder.Session",
        new MsBuildProjectModelSession(lifetime, new MsBuildConnection(new MsBuildHostModel())));
    }

    /// <summary>The current session, null while none is open.</summary>
    public IProperty<MsBuildProjectModelSession> SessionProperty { get; }
  }
}
