// Stand-in for the vendor platform's AdditionalFormatterParameters: whether a formatting returns its changes rather than making them, and falls back to default settings.
namespace JetBrains.MelbeTra.Psi.Format
{
  public class AdditionalFormatterParameters
  {
    public AdditionalFormatterParameters(bool returnChanges = false, bool useDefaultIfCannotDetermine = false)
    {
      ReturnChanges = returnChanges;
      UseDefaultIfCannotDetermine = useDefaultIfCannotDetermine;
    }
    public bool ReturnChanges { get; }
    public bool UseDefaultIfCannotDetermine { get; }
  }
}
