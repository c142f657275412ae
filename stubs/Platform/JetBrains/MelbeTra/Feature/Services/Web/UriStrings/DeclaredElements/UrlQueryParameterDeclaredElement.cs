// Stand-in for the vendor platform's UrlQueryParameterDeclaredElement: the element of a query parameter
// of a path, declared by no file of its own.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.DeclaredElements
{
  public class UrlQueryParameterDeclaredElement : IUrlQueryParameterDeclaredElement
  {
    private readonly IPsiServices myPsiServices;

    public UrlQueryParameterDeclaredElement(IPsiServices psiServices, UrlPath path, string parameterName)
    {
      myPsiServices = psiServices;
      Path = path;
      ShortName = parameterName;
    }

    public UrlPath Path { get; }
    public string ShortName { get; }
    public bool IsValid() => true;
    public DeclaredElementType GetElementType() => null;
    public IPsiServices GetPsiServices() => myPsiServices;
    public IList<IDeclaration> GetDeclarations() => new List<IDeclaration>();
    public HybridCollection<IPsiSourceFile> GetSourceFiles() => new HybridCollection<IPsiSourceFile>(new IPsiSourceFile[0]);
  }
}
