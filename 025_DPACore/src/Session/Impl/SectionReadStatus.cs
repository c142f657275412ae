/*
 * Outcomes of reading a section, from no events to aborted.
 */
namespace DPA.Core.Session.Impl;

public enum SectionReadStatus
{
  NoEvents,
  MoreEvents,
  Finished,
  Aborted
}
