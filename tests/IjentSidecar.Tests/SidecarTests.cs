using System;
using System.Diagnostics;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent.Sidecar.Models;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using Xunit;

public class SidecarTests
{
  // The sidecar, started as the IDE starts it, answers over the real socket: the assembly name
  // and version of an assembly of this build, and a fault for a file that does not exist.
  [Fact]
  public void AnswersFileQuestionsOverTheProtocol()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    var model = new IjentSidecarModel(lifetime, protocol);
    var sidecarDll = typeof(IjentSidecarModel).Assembly.Location;
    using var sidecar = Process.Start("dotnet", new[] { sidecarDll, wire.Port.ToString(), Environment.ProcessId.ToString() })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => model.Connected.Value, TimeSpan.FromSeconds(60)), "the sidecar did not connect");

      var expected = typeof(IjentSidecarModel).Assembly.GetName();
      var name = ((IRdCall<string, RdAssemblyName>)model.GetAssemblyName).Sync(sidecarDll);
      Assert.Equal(expected.FullName, name.FullName);
      var info = ((IRdCall<string, RdFileVersionInfo>)model.GetFileVersionInfo).Sync(sidecarDll);
      Assert.Equal(expected.Version!.Major, info.FileMajorPart);
      Assert.Equal(expected.Version.Minor, info.FileMinorPart);
      Assert.Equal(expected.Version.ToString(), info.FileVersion);

      var missing = "/nonexistent/" + Guid.NewGuid() + ".dll";
      var fault = Assert.Throws<RdFault>(() => ((IRdCall<string, RdFileVersionInfo>)model.GetFileVersionInfo).Sync(missing));
      Assert.Equal(typeof(System.IO.FileNotFoundException).FullName, fault.ReasonTypeFqn);
    }
    finally
    {
      sidecar.Kill();
    }
  }

  // A start argument that is not a port ends the sidecar with exit code 1 and the reason.
  [Fact]
  public void RefusesAPortThatIsNotANumber()
  {
    var start = new ProcessStartInfo("dotnet", new[] { typeof(IjentSidecarModel).Assembly.Location, "not-a-port" }) { RedirectStandardError = true };
    using var sidecar = Process.Start(start)!;
    var error = sidecar.StandardError.ReadToEnd();
    Assert.True(sidecar.WaitForExit(60_000));
    Assert.Equal(1, sidecar.ExitCode);
    Assert.Contains("Invalid frontend port: not-a-port", error);
  }
}
