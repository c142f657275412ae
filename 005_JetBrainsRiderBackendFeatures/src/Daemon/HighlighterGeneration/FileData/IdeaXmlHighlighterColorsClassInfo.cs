/*
 * Describes the XML highlighter colors class as a single shared instance. Its field set covers
 * both XML_ and HTML_ names. With no GetFieldName override, the base lookup decides which
 * attribute IDs resolve to these fields.
 */
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaXmlHighlighterColorsClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaXmlHighlighterColorsClassInfo();

    private IdeaXmlHighlighterColorsClassInfo()
    {
      Package = "com.intellij.openapi.editor";
      ClasName = "XmlHighlighterColors";
      Fields = new HashSet<string>
      {
        "XML_PROLOGUE",
        "XML_COMMENT",
        "XML_TAG",
        "XML_TAG_NAME",
        "XML_NS_PREFIX",
        "XML_ATTRIBUTE_NAME",
        "XML_ATTRIBUTE_VALUE",
        "XML_TAG_DATA",
        "XML_ENTITY_REFERENCE",
        "HTML_COMMENT",
        "HTML_TAG",
        "HTML_TAG_NAME",
        "HTML_ATTRIBUTE_NAME",
        "HTML_ATTRIBUTE_VALUE",
        "HTML_ENTITY_REFERENCE",
        "HTML_CODE"
      };
    }
  }
}
