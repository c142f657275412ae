/*
 * Shell-wide capitalization utility whose constructor sets the default section capitalization
 * style to sentence case.
 */
using JetBrains.Application;
using JetBrains.Util.Utils;

namespace JetBrains.Rider.Backend.Features.Components
{
  [ShellComponent]
  public class RiderCapitalizationUtil : CapitalizationUtil
  {
    public RiderCapitalizationUtil()
    {
      DefaultSectionCapitalizationInternal = CapitalizationStyle.Sentence;
    }
  }
}
