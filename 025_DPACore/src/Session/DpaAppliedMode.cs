namespace DPA.Core.Session;

/// <summary>
/// Only Disabled forbids collection; the two enabled modes differ in whether profiler start is
/// awaited.
/// </summary>
public enum DpaAppliedMode
{
	Disabled = 0, //collector must not start
	EnabledAwaitProfiler = 1, //collector may start without profiler (but await profiler start)
	EnabledIgnoreProfiler = 2, //collector may start without profiler
}

public enum DpaFilterReason
{
	MonitoringOnly = 0,
	ProcessFilter = 1,
	ProcessingScopeFailure = 2
}

public enum DpaCancelReason
{
	DpaDisabled = 0,
	Mono = 1,
	NoVsRunConfigurationFound = 2,
	DpaMode = 3,
	RdCallFault = 4,
	Userrequest = 5,
	Other = 6,
}
