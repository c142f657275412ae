namespace DPA.Core.ShellComponents;

/// <summary>
/// How the session was started; AttachMonitoring covers auto-attach to child processes.
/// </summary>
public enum ExecutionMode
{
  Start = 0,     // Start and profile mode
	Attach = 1,    // Attach to process mode
	AttachMonitoring = 2, // Attach in monitoring mode (child process auto attach)
	VS = 3,  // Called from Visual Studio
}
