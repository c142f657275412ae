/*
 * Kinds of issues that can be suppressed, numbered from 1, so zero matches no member.
 */
namespace DPA.Core.Presentation.Impl.Highlightings;

public enum SuppressIssueType
{
  AllocationClosure = 1,
	AllocationLoh = 2,
	AllocationTopSoh = 3,
	SqlCommandCount = 4,
	SqlRecordCount = 5,
	SqlConnectionCount = 6,
	SqlCommandDuration = 7,
	AspControllerActionDuration = 8,
	AspHandlerDuration = 9,
	AspViewComponentDuration = 10,
	MonitoringHotspot = 11
}
