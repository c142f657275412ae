// Stand-in for the vendor platform's FormatSettingsKeyBase: the formatting settings that every
// language shares, with the platform's defaults.
namespace JetBrains.MelbeTra.Psi.Format
{
  public class FormatSettingsKeyBase
  {
    public int INDENT_SIZE { get; set; } = 4;
    public int TAB_WIDTH { get; set; } = 4;
    public int CONTINUOUS_INDENT_MULTIPLIER { get; set; } = 1;
    public IndentStyle INDENT_STYLE { get; set; } = IndentStyle.SPACES;
    public AlignmentTabFillStyle ALIGNMENT_TAB_FILL_STYLE { get; set; } = AlignmentTabFillStyle.USE_NORMAL_SPACES;
  }

  public enum IndentStyle
  {
    SPACES,
    TABS
  }

  public enum AlignmentTabFillStyle
  {
    USE_NORMAL_SPACES,
    USE_TABS_ONLY,
    OPTIMAL_FILL
  }
}
