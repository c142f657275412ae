/*
 * Pairs each generated protocol model with the lifetime it is bound for. The frontend and backend
 * models are grouped into one object, which WorkerInitialized listeners receive.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;

namespace Rider.Sqlproj.Worker.Rd
{
  public class RdModel<TRd>
    where TRd: RdBindableBase
  {
    public RdModel(Lifetime lifetime, TRd model)
    {
      Model = model;
      Lifetime = lifetime;
    }

    public TRd Model { get; }
    public Lifetime Lifetime { get; }

    public void AssertThread()
    {
      // Checks that the caller is on the protocol scheduler's thread. When TryGetProto returns
      // null, nothing is checked.
      Model.TryGetProto()?.Scheduler.AssertThread();
    }
  }

  public class RdModels
  {
    public RdModels(
      RdModel<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.SqlProjWorkerToFrontendModel> frontend,
      RdModel<global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.SqlProjWorkerToBackendModel> backend)
    {
      Frontend = frontend;
      Backend = backend;
    }

    public RdModel<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.SqlProjWorkerToFrontendModel> Frontend { get; }
    public RdModel<global::JetBrains.Rider.Sqlproj.Worker.Backend.Generated.SqlProjWorkerToBackendModel> Backend { get; }
  }
}
