// Stand-in for the vendor platform's DTE host connection: serves the DTE protocol model (part 069)
// to the console's DTE client on a loopback port, for a lifetime, answering what the client asks of
// the solution's projects by the ids the frontend knows them under.
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;

namespace JetBrains.EnvDTE.Host
{
  public class ConnectionManager
  {
    public ConnectionManager(Lifetime lifetime, ISolution solution)
    {
      var viewHost = solution.GetComponent<ProjectModelViewHost>();
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "DTE host");
      var wire = new SocketWire.Server(lifetime, scheduler, null, "DTE host");
      Port = wire.Port;
      var protocol = new Protocol("DTE host", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
      var model = new DteProtocolModel(lifetime, protocol);
      ((IRdEndpoint<ProjectItemModel, string>)model.Project_get_Name).SetSync(item => viewHost.GetItemOrThrow<IProject>(item.Id).Name);
      ((IRdEndpoint<ProjectItemModel, string>)model.Project_get_FullName).SetSync(item => viewHost.GetItemOrThrow<IProject>(item.Id).ProjectFileLocation.FullPath);
      ((IRdEndpoint<ProjectItemModel, string>)model.Project_get_Kind).SetSync(item =>
        viewHost.GetItemOrThrow<IProject>(item.Id).ProjectProperties.ProjectTypeGuids.First().ToString("B").ToUpperInvariant());
    }

    public int Port { get; }
  }
}
