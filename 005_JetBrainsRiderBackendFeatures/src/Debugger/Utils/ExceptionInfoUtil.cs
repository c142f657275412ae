/*
 * Builds the protocol model of an exception type from a type element. It records the namespace,
 * the full CLR name, the name without its namespace, and whether the type has any source files.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.Debugger.Utils
{
  public static class ExceptionInfoUtil
  {
    public static ProjectExceptionModel ToProjectExceptionModel(this ITypeElement typeElement)
    {
      var nameSpace = typeElement.GetContainingNamespace().QualifiedName;
      var fullName = typeElement.GetClrName().FullName;
      var name = GetExceptionShortName(typeElement);
      return new ProjectExceptionModel(nameSpace.NON_LOCALIZABLE(), fullName.NON_LOCALIZABLE(),
        name.NON_LOCALIZABLE(), typeElement.GetSourceFiles().Any());
    }

    [NotNull]
    private static string GetExceptionShortName([NotNull] ITypeElement typeElement)
    {
      var clrName = typeElement.GetClrName();
      // Example: "System.IO.IOException" with namespace "System.IO" loses the "System.IO." prefix
      // and becomes "IOException".
      return clrName.FullName.RemoveStart(clrName.GetNamespaceName() + ".");
    }
  }
}
