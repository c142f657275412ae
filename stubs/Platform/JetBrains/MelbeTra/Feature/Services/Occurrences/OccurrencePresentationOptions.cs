// Stand-in for the vendor platform's OccurrencePresentationOptions: how occurrences are shown in a
// list.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class OccurrencePresentationOptions
  {
    public TextDisplayStyle TextDisplayStyle { get; set; }
    public GlobalLocationStyle LocationStyle { get; set; }
    public ContainerDisplayStyle ContainerStyle { get; set; }

    public static OccurrencePresentationOptions DefaultOptions => new OccurrencePresentationOptions();
  }
}
