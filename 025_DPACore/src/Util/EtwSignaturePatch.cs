/*
 * Rewrites an ETW signature symbol tree in place. Any identifier that begins with a Digit and
 * whose text parses as hexadecimal is replaced with an identifier spelled #addr. Other nodes are
 * searched recursively, but identifiers are not descended into.
 */
using System.Globalization;
using JetBrains.DotTrace.Dal.Timeline.NewMetadata.Parser.Symbols;

namespace DPA.Core.Util
{
  public static class EtwSignaturePatch
  {
    public static void Apply(EtwSignature etwSignature)
    {
      ApplyRecursice(etwSignature);
    }

    /// <summary>
    /// A null symbol or a null Children list ends the walk. For example, 7ff3 is replaced, 1xyz
    /// fails the parse and stays, and an identifier whose first child is not a Digit stays even if
    /// its text is valid hex.
    /// </summary>
    public static void ApplyRecursice(Symbol symbol)
    {
      if (symbol?.Children != null)
      {
        for (int i = 0; i < symbol.Children.Count; i++)
        {
          if (symbol.Children[i] is Identifier identifier)
          {
            if (symbol.Children[i].Children?.Count > 0 && symbol.Children[i].Children[0] is Digit)
            {
              if (ulong.TryParse(symbol.Children[i].ToString(), NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out _))
              {
                symbol.Children[i] = Identifier.Produce(
                  new Symbol[]
                    {
                      new Alpha('#'),
                      new Alpha('a'),
                      new Alpha('d'),
                      new Alpha('d'),
                      new Alpha('r')
                    },
                  out _);
              }
            }
          }
          else
            ApplyRecursice(symbol.Children[i]);
        }
      }
    }
  }
}
