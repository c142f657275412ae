// Stand-in for the vendor platform's OccurrenceProviderAttribute: an occurrence provider, created as a shell
// component.
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public sealed class OccurrenceProviderAttribute : ShellComponentAttribute
  {
    public OccurrenceProviderAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
    /// <summary>Providers of a lower priority are asked first.</summary>
    public int Priority { get; set; }
  }
}
