// Stand-in for the vendor platform's WebBrowserControlHtmlRenderer: the markup around the parts of a documentation page
// (definition, signature, sections, regions) for the control that shows it; the plain base writes none and builds the
// body alone.
using System;
using System.Collections.Generic;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public abstract class WebBrowserControlHtmlRenderer
  {
    public virtual void AddHyperlinkAttributes(string uri, Dictionary<string, object> attributes) { }
    public virtual void OpenAttributesRegion(RichText header, string regionTitle) { }
    public virtual void CloseAttributesRegion(RichText header) { }
    public virtual void OpenOutline(RichText header) { }
    public virtual void OpenDefinition(RichText header) { }
    public virtual void CloseDefinition(RichText header, bool hasComment) { }
    public virtual void OpenContainer(RichText header) { }
    public virtual void CloseContainer(RichText header) { }
    public virtual void OpenSignature(RichText header) { }
    public virtual void CloseSignature(RichText header) { }
    public virtual void OpenSections(RichText header) { }
    public virtual void CloseSections(RichText header) { }
    public virtual void OpenCollapsedRegion(RichText header, string regionTitle, string regionName) { }
    public virtual void CloseCollapsedRegion(RichText header) { }
    public virtual bool IsParameterListToLong(int length) => false;
    public virtual void OpenCut(RichText header, string regionId) { }
    public virtual void CloseCut(RichText header) { }
    public virtual void BuildHead(RichText builder) { }

    public virtual void BuildFullBody(XmlDocHtmlUtil.HTMLBuilder builder, RichText output, Action<XmlDocHtmlUtil.HTMLBuilder, RichText> appendHtmlBody,
      XmlDocHtmlUtil.NavigationStyle navigationStyle, string navigationId = "")
    {
      BuildHead(output);
      appendHtmlBody(builder, output);
    }
  }
}
