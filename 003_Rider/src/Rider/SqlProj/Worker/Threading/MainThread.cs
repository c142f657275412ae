/*
 * Treats as the main thread whichever thread the backend model's protocol scheduler is running on.
 */
using System.Threading;
using JetBrains.Diagnostics;
using JetBrains.Rd.Base;
using JetBrains.Threading;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Threading;

public class MainThread : IMainThread
{
    private RdModels _rdModels;
    public MainThread(RdModels rdModels)
    {
        _rdModels = rdModels;
    }

    public void AssertMainThread()
    {
        Log.Root.Assert(IsActive(), 
            $"The operation is allowed on the Main Thread only, but was executed on {ThreadEx.ToThreadString(Thread.CurrentThread)}");
    }

    /// <summary>
    /// False when TryGetProto yields null, so the assertion fails before the backend model has a
    /// protocol.
    /// </summary>
    bool IsActive() => _rdModels.Backend.Model.TryGetProto()
        ?.Scheduler.IsActive ?? false;
}
