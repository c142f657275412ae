// Stand-in for the vendor platform's OccurrencePresenterAttribute: an occurrence presenter, created as a shell
// component.
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public sealed class OccurrencePresenterAttribute : ShellComponentAttribute
  {
    public OccurrencePresenterAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
