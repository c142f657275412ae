/*
 * Builds collector parameters from debugging and attach flags, reports the active inspections, and
 * derives child-session parameters from existing ones.
 */
using System.Collections.Generic;
using DPA.Core.Model;

namespace DPA.Core.Processing;

public interface ICollectorParametersService
{
  CollectorParameters GetCollectorParameters(bool underDebugging, bool isAttach, out ICollection<IssueType> activeInspections);

  CollectorParameters GetChildSessionCollectorParameters(CollectorParameters collectorParameters);
}
