/*
 * Lists the two modes that IDotTraceHomeApi.Attach accepts for profiling a process.
 */
namespace JetBrains.DotTrace.Api.Home
{

public enum AttachMode {
	Sampling,
	Timeline,
}
}
