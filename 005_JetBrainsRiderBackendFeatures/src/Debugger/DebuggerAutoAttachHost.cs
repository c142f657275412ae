/*
 * Connects the solution's debugger auto-attach protocol model to an IPC connector, so each model
 * call is forwarded to the matching connector method. The connector is lazy and is only created on
 * the first call that reaches it.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Components.ComponentProcessing;
using JetBrains.Application.Parts;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Core;
using JetBrains.Rider.DotNetIpc;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class DebuggerAutoAttachHost
  {
    public DebuggerAutoAttachHost(Lifetime lifetime, ISolution solution, ILazy<IRiderDotNetIpcConnector> connector)
    {
      var model = solution.GetProtocolSolution().GetDebuggerAutoAttachModel();
      // CreateServer answers synchronously. The other two calls complete asynchronously and
      // receive the call's lifetime.
      model.CreateServer.SetSync(_ =>connector.Value.CreateServer());
      model.ResumeCurrentProcess.SetVoidAsync((lt, arg) => connector.Value.ResumeCurrentProcess(lt, arg));
      model.AwaitNewProcessConnection.SetAsync((lt, arg) => connector.Value.AwaitNewProcessConnection(lt, arg));
      // DisposeServer is a signal, and the subscription lasts only as long as the component
      // lifetime.
      model.DisposeServer.Advise(lifetime, arg => connector.Value.DisposeServer(arg));
    }
  }
}
