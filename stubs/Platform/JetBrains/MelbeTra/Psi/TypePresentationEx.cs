// Stand-in for the vendor platform's presentation of types: the name of a type's element, in the style
// of its class names (the stand-in's code model presents no type arguments).
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Psi
{
  public static class TypePresentationEx
  {
    public static RichText GetPresentableName(this IType type, PsiLanguageType language, TypePresentationStyle style)
    {
      var element = type?.GetTypeElement();
      return element == null ? new RichText() : new RichText(element.ShortName, style.TextStyles?[DeclaredElementPresentationPartKind.Class] ?? TextStyle.Default);
    }

    /// <summary>The type's name as the language writes it.</summary>
    public static string GetPresentableName(this IType type, PsiLanguageType language) => type?.GetTypeElement()?.ShortName ?? "";

    /// <summary>The type's element, if it is of the kind asked.</summary>
    public static T GetTypeElement<T>(this IType type) where T : class, ITypeElement => type?.GetTypeElement() as T;
  }
}
