// Stand-in for the vendor platform's WebConfigData: what the code model read from a project's web.config.
using System.Xml.Linq;

namespace JetBrains.MelbeTra.Psi.Web.Cache
{
  public sealed class WebConfigData
  {
    public WebConfigData(XDocument document) { Document = document; }

    public XDocument Document { get; }
  }
}
