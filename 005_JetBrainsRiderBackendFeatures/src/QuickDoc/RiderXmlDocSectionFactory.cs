/*
 * Maps the typeparam, param, exception and permission tags, matched case-insensitively, to
 * ParamSection; every other tag becomes a plain Section with its collapsed flag.
 */
using System;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [ShellComponent]
  public class RiderXmlDocSectionFactory : XmlDocSectionFactory
  {
    protected override IXmlDocSection CreateSection(string tag, string name, bool collapsed)
    {
      if (string.Equals(tag, "typeparam", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(tag, "param", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(tag, "exception", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(tag, "permission", StringComparison.OrdinalIgnoreCase))
        return new ParamSection(name);

      return new Section(name, collapsed);
    }
  }
}
