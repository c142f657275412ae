namespace JetBrains.AvaloniaExternal.Host.Startup;

/// <summary>
/// What the IDE starts an off-screen application with: the ports of the backend's and the IDE's
/// protocols and the links its models are bound under.
/// </summary>
public class RiderProfilerProcessArguments
{
  public string AppName { get; set; }
  public int BackendProtocolPort { get; set; }
  public int RiderProtocolPort { get; set; }
  public string WindowManagementModelLink { get; set; }
  public string ProcessReadinessModelLink { get; set; }
  public string BackendAppModelLink { get; set; }
  public string RiderAppModelLink { get; set; }
  public string RiderActionModelLink { get; set; }
  public string BackendActionModelLink { get; set; }
  public string BackgroundTasksModelLink { get; set; }
}
