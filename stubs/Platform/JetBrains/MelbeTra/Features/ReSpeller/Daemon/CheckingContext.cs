// Stand-in for the vendor platform's CheckingContext: the kind of text that the spell and grammar checkers look at (both
// namings of the kinds that the callers use).

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon
{
  public enum CheckingContext
  {
    General,
    Comment,
    ProtoComment,
    ConfigToken,
    StringLiteral,
    MarkupAttribute,
    MarkupText,
    XmlDocOneString,
    XmlDocTagBody,
    ACCESS,
    COMMENT,
    OTHER,
    STRING,
    CONST,
    IDENTIFIER
  }
}
