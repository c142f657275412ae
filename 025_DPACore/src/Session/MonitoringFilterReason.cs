/*
 * Reason codes for a session finishing and for monitoring being filtered, and whether the
 * collector is local or external.
 */
namespace DPA.Core.Session;

public enum SessionFinishReason
{
  Unknown = 0,
  Lifetime = 1,
	DpaMode = 2,
	Profiler = 3,
	NothingToCollect = 4,
	Redirect = 5,
	NoCollector = 6,
	VsConfigurationNotFound = 7,
	ProcessNotStarted = 8,
	DebuggerDispatch = 9,
	RdCallFault = 10
}

public enum MonitoringFilterReason
{
  ChildProcess = 0,
	NoRunMonitoring = 1,
	NoDebugMonitoring = 2
}

public enum SessionCollectorType
{
  Local = 0,
	External = 1
}
