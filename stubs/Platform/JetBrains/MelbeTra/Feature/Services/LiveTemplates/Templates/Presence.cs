// Stand-in for the vendor platform's Presence: whether a section of a file template is left out,
// offered (out unless the user keeps it) or in (unless the user leaves it out).

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates
{
  public enum Presence
  {
    NONE,
    OFFERED,
    PRESENT
  }
}
