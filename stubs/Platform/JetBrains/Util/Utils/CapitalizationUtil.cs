// Stand-in for the vendor platform's CapitalizationUtil: the capitalization that UI texts of
// sections take by default.
namespace JetBrains.Util.Utils
{
  public class CapitalizationUtil
  {
    public enum CapitalizationStyle
    {
      Title,
      Sentence
    }

    public static CapitalizationStyle DefaultSectionCapitalization { get; private set; } = CapitalizationStyle.Title;

    protected CapitalizationStyle DefaultSectionCapitalizationInternal
    {
      get => DefaultSectionCapitalization;
      set => DefaultSectionCapitalization = value;
    }
  }
}
