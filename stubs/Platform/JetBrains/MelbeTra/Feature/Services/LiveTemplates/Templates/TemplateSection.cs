// Stand-in for the vendor platform's TemplateSection: a part of a file template's text that the user
// may keep or leave out: its id, presence and the hint shown for it.
using System;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates
{
  public class TemplateSection
  {
    public Guid UID { get; set; }
    public Presence Presence { get; set; }
    public string PresenceHint { get; set; }
  }
}
