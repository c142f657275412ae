// Stand-in for the vendor platform's TextPartType: the kinds of the parts of a text that the splitter finds.

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine
{
  public enum TextPartType
  {
    Word,
    Space,
    Other
  }
}
