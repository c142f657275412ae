/*
 * RdModel pairs an Rd model with the lifetime it belongs to. RdModels groups the frontend-facing
 * and backend-facing worker models so both can be passed around as one value.
 */
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Rd
{
    internal class RdModel<TRd> where TRd : RdBindableBase
    {
        public RdModel(Lifetime lifetime, TRd model)
        {
            Model = model;
            Lifetime = lifetime;
        }

        public TRd Model { get; }
        public Lifetime Lifetime { get; }
    }

    internal class RdModels
    {
        public RdModels(RdModel<SqlProjWorkerToFrontendModel> frontend,
            RdModel<SqlProjWorkerToBackendModel> backend)
        {
            Frontend = frontend;
            Backend = backend;
        }

        public RdModel<SqlProjWorkerToFrontendModel> Frontend { get; }
        public RdModel<SqlProjWorkerToBackendModel> Backend { get; }
    }
}
