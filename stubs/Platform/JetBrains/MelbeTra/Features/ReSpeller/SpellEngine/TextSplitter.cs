// Stand-in for the vendor platform's TextSplitter: splits a text into words (letters, with apostrophes inside), spaces and
// other characters; an identifier's words also split where a capital follows a small letter.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine
{
  public static class TextSplitter
  {
    public static IEnumerable<TextPart> SplitToWords(string text) => Split(text, false);

    public static IEnumerable<TextPart> Split(string text) => Split(text, true);

    private static IEnumerable<TextPart> Split(string text, bool splitHumps)
    {
      var start = 0;
      while (start < text.Length)
      {
        var type = KindOf(text[start]);
        var end = start + 1;
        while (end < text.Length && Continues(text, end, type, splitHumps))
          end++;
        yield return new TextPart(type, text.Substring(start, end - start), start);
        start = end;
      }
    }

    private static TextPartType KindOf(char c) =>
      char.IsLetter(c) ? TextPartType.Word : char.IsWhiteSpace(c) ? TextPartType.Space : TextPartType.Other;

    private static bool Continues(string text, int index, TextPartType type, bool splitHumps)
    {
      var c = text[index];
      if (type != TextPartType.Word)
        return type == TextPartType.Space && char.IsWhiteSpace(c);
      if (c == '\'' && index + 1 < text.Length && char.IsLetter(text[index + 1]))
        return true;
      if (!char.IsLetter(c))
        return false;
      return !(splitHumps && char.IsUpper(c) && char.IsLower(text[index - 1]));
    }
  }
}
