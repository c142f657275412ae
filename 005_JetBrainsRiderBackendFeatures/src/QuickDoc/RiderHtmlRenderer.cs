using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [ShellComponent]
  public class RiderHtmlRenderer : WebBrowserControlHtmlRenderer
  {
    private const string PsiElementProtocol = "psi_element://";
    
    public override void AddHyperlinkAttributes(string uri, Dictionary<string, object> attributes)
    {
      attributes["href"] = PsiElementProtocol + uri;
    }

    public override void OpenAttributesRegion(RichText header, string regionTitle)
    {
    }

    public override void OpenOutline(RichText header)
    {
      header.Append("<pre>");
    }

    public override void OpenDefinition(RichText header)
    {
      header.Append("<div class='definition'><pre>");
    }

    public override void CloseDefinition(RichText header, bool hasComment)
    {
      header.Append("</pre></div>");
    }
    

    public override void OpenContainer(RichText header)
    {
      // A container begins with a newline only and has no closing markup.
      header.Append("\n");
    }

    public override void CloseContainer(RichText header)
    {
    }

    public override void OpenSignature(RichText header)
    {
    }

    public override void CloseSignature(RichText header)
    {
    }

    public override void OpenSections(RichText header)
    {
      // The table opened here holds the rows that Section.GetText emits for sections other than
      // the summary and footer.
      header.Append("<table class='sections'>");
    }

    public override void CloseSections(RichText header)
    {
      header.Append("</table>");
    }

    public override void CloseAttributesRegion(RichText header)
    {
    }
    
    public override void OpenCollapsedRegion(RichText header, string regionTitle, string regionName)
    {
    }
    
    public override void CloseCollapsedRegion(RichText header)
    {
    }

    public override bool IsParameterListToLong(int length)
    {
      // The limit is 60: a length of 61 counts as too long, while 60 does not.
      return length > 60;
    }
    
    public override void BuildFullBody(XmlDocHtmlUtil.HTMLBuilder builder, RichText output,
      Action<XmlDocHtmlUtil.HTMLBuilder, RichText> appendHtmlBody, XmlDocHtmlUtil.NavigationStyle navigationStyle,
      string navigationId = "")
    {
      // The body is written directly, with no wrapper, so navigationStyle and navigationId have no
      // effect.
      appendHtmlBody(builder,output);
    }
    
    public override void OpenCut(RichText header, string regionId)
    {
    }
    
    public override void CloseCut(RichText header)
    {
    }
    
    public override void BuildHead(RichText builder)
    {
    }
  }
}
