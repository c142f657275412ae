// Stand-in for the vendor platform's EditorConfigPropertyDescription: how an option page describes
// an EditorConfig property, in a language's section.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.EditorConfig
{
  public class EditorConfigPropertyDescription
  {
    public string Description { get; set; }
    public KnownLanguage Language { get; set; }
    public string SectionDescription { get; set; }
    public bool IsGeneralized { get; set; }
  }
}
