// Stand-in for the vendor platform's UrlSegmentDeclaredElement: the element of a path's last segment,
// declared by no file of its own.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements
{
  /// <summary>
  /// ShortName is the last path segment or empty; the element has no declarations, source files or
  /// type.
  /// </summary>
  public class UrlSegmentDeclaredElement : IUrlSegmentDeclaredElement
  {
    private readonly IPsiServices myPsiServices;

    public UrlSegmentDeclaredElement(IPsiServices psiServices, UrlPath path)
    {
      myPsiServices = psiServices;
      Path = path;
    }

    public UrlPath Path { get; }
    public string ShortName => Path.PathSegments.LastOrDefault()?.ToString() ?? "";
    public bool IsValid() => true;
    public DeclaredElementType GetElementType() => null;
    public IPsiServices GetPsiServices() => myPsiServices;
    public IList<IDeclaration> GetDeclarations() => new List<IDeclaration>();
    public HybridCollection<IPsiSourceFile> GetSourceFiles() => new HybridCollection<IPsiSourceFile>(new IPsiSourceFile[0]);
  }
}
