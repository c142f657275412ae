/*
 * Adds an external documentation footer link to quick documentation for compiled elements.
 * AppendExternalDocumentationLink asks the solution's online help providers for a URL in ascending
 * Priority order and stops at the first one that returns a URL. It then builds a footer element
 * holding an anchor and appends it to the given node. The provider list is fetched once and kept
 * in myOnlineHelpProviders for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Descriptions;
using JetBrains.MelbeTra.Feature.Services.OnlineHelp;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Impl.Reflection2;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.QuickDoc.XmlDocLink
{
  [SolutionComponent]
  public class CompiledElementXmlDocLinkAppender : IXmlDocLinkAppender
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<CompiledElementXmlDocLinkAppender>();

    private readonly DeclaredElementDescriptionPresenter myPresenter;

    /// <summary>
    /// Null until the first lookup, which reaches the solution through the element's PSI services.
    /// </summary>
    private List<CompiledElementOnlineHelpProvider>? myOnlineHelpProviders;

    public CompiledElementXmlDocLinkAppender(DeclaredElementDescriptionPresenter presenter)
    {
      myPresenter = presenter;
    }

    private ExternalDocLink? GetBestExternalDocumentationLink(CompiledElementBase element)
    {
      // Only elements that also implement ICompiledElement can be passed to providers; any other
      // element gets no link.
      if (element is not ICompiledElement compiled)
        return null;

      if (myOnlineHelpProviders == null)
      {
        myOnlineHelpProviders = element.GetPsiServices().Solution.GetComponents<CompiledElementOnlineHelpProvider>()
          .OrderBy(b => b.Priority).ToList();
      }

      foreach (var provider in myOnlineHelpProviders)
      {
        // Each provider call goes through ourLogger.Catch, and a null URL moves on to the next
        // provider.
        var url = ourLogger.Catch(() => provider.GetUrl(compiled));
        if (url != null)
        {
          return new ExternalDocLink(url, TypeDocUtil.GetPresentableName(compiled));
        }
      }

      return null;
    }

    public void AppendExternalDocumentationLink(CompiledElementBase element, XmlNode externalDocNode)
    {
      var linkData = GetBestExternalDocumentationLink(element);
      if (linkData == null)
        return;

      AppendExternalDocumentationLink(linkData.Url, linkData.ShortName, externalDocNode);
    }

    public void AppendExternalDocumentationLink(Uri url, string shortName, XmlNode externalDocNode)
    {
      if (url == null)
        return;

      if (myPresenter.AvoidExternalDocLink)
        return;

      var document = externalDocNode.OwnerDocument;
      if (document == null)
        return;

      var footerNode = document.CreateNode(XmlNodeType.Element, "footer", "");
      var linkNode = document.CreateNode(XmlNodeType.Element, "a", "");
      var hrefAttribute = document.CreateAttribute("href");
      hrefAttribute.Value = url.AbsoluteUri;
      linkNode.Attributes?.Append(hrefAttribute);
      linkNode.InnerText = url.IsFile
        ? $"External documentation for `{shortName}`"
        : $"`{shortName}` on " + url.Host.RemoveStart("www.");
      footerNode.AppendChild(linkNode);

      externalDocNode.AppendChild(footerNode);
    }
  }
}
