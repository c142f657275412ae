/*
 * Ties the SQL project worker's protocol model to the generic protocol connection base, adding no
 * behavior of its own: every constructor argument, including the process id and the signal raised
 * on unexpected exit, goes straight to the base class.
 */
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.ExternalProcess;
using JetBrains.Rd;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.Process;

internal class SqlProjWorkerConnection : ProtocolConnection<SqlProjWorkerToBackendModel>
{
  public SqlProjWorkerConnection(Lifetime lifetime,
                                 SqlProjWorkerToBackendModel protocolModel,
                                 IProtocol protocol,
                                 StartupOutputWriter startupOutputWriter,
                                 int processId,
                                 ISignal<int> processUnexpectedExited) : base
    (lifetime, protocolModel, protocol, startupOutputWriter, processId, processUnexpectedExited)
  {
  }
}
