// Stand-in for the vendor platform's MsBuildExeBuildRunner: runs builds through the MSBuild program,
// each in a session with its own protocol. Builds are the solution builder's (a later build step),
// so no session runs here.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Rd.Base;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.ConsoleRunner
{
  [ShellComponent]
  public class MsBuildExeBuildRunner
  {
    private readonly List<RdBindableBase> mySessions = new List<RdBindableBase>();

    /// <summary>The protocol models of the build sessions that run.</summary>
    public IReadOnlyList<RdBindableBase> RunningSessions => mySessions;
  }
}
