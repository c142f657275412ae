/*
 * Registers a solution component that passes the description presenter to the compiled-element XML
 * doc link appender.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Descriptions;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.XmlDocLink;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [SolutionComponent]
  public class RiderCompiledElementXmlDocLinkAppender : CompiledElementXmlDocLinkAppender
  {
    public RiderCompiledElementXmlDocLinkAppender( DeclaredElementDescriptionPresenter presenter)
      : base(presenter)
    {
    }
  }
}
