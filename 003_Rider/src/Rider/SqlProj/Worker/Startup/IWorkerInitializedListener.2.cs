namespace Rider.Sqlproj.Worker.Startup;

/// <summary>
/// Interface for receiving a notification when the worker process has been initialized.
/// </summary>
internal interface IWorkerInitializedListener
{
  /// <summary>
  /// Called when the worker process has been initialized.
  /// </summary>
  /// <param name="rdModels">Connected RdModel to communicate with Rider</param>
  void WorkerInitialized(Rd.RdModels rdModels);
}
