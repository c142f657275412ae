namespace JetBrains.DotTrace.Api.Home
{
/// <summary>
/// API for configuring the profiler via dotTrace.
/// </summary>
public interface IDotTraceProfileControllerApi
{
	/// <summary>
	/// Begins collecting data from the attached process. Attaching with collectDataFromStart set to
	/// true starts collection without this call.
	/// </summary>
	System.Threading.Tasks.Task Start();
	/// <summary> Save detected data for agent</summary>
	System.Threading.Tasks.Task Save();
	/// <summary> Drop detected data for agent</summary>
	System.Threading.Tasks.Task Drop(); 
	/// <summary>
	/// This method detaches the profiler from the target process. It should be called when the profiler
	/// is no longer needed for code execution in the target process
	/// </summary>
	System.Threading.Tasks.Task Detach();
}
}
