/*
 * Base description of an IntelliJ class that holds text attribute keys. Subclasses set the
 * package, class name and field set. GetAccessibleDeclaration turns an IDEA attribute id into a
 * "Class.FIELD" reference, and GetImportString gives the fully qualified class name. The default
 * field lookup uses the external name as it is.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal class IdeaTextAttributesClassInfo
  {
    public string      Package   { get; protected set; }
    public string      ClasName  { get; protected set; }
    public HashSet<string> Fields   { get; protected set; }

    [CanBeNull]
    public string GetAccessibleDeclaration(string attributeId)
    {
      // Callers must pass an IDEA attribute id; the assertion enforces this before any lookup.
      Assertion.Assert(IdeaHighlightingAttributeIds.IsIdeaAttributeId(attributeId));

      var fieldName = GetFieldName(attributeId);
      if (fieldName == null)
        return null;

      // For example, field CSS_NUMBER on class CssHighlighter gives "CssHighlighter.CSS_NUMBER".
      return ClasName + "." + fieldName;
    }

    [CanBeNull]
    protected virtual string GetFieldName(string attributeId)
    {
      var name = IdeaHighlightingAttributeIds.GetExternalName(attributeId);
      if (!Fields.Contains(name))
        return null;

      return name;
    }

    [NotNull]
    public string GetImportString()
    {
      return Package + "." + ClasName;
    }
  }
}
