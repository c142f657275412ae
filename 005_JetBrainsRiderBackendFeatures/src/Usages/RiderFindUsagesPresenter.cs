/*
 * Formats declared element names for usage display in one of four preset styles or None. The
 * public GetName maps the enum to a presenter style inside an explicit universal compilation
 * context when none is set. The private GetName formats CLR elements with their language's
 * presenter when both presenter and style exist. Otherwise it falls back to the full CLR name for
 * compiled types, the qualified name for namespaces, or the short name.
 */
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Impl.Reflection2;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public static class RiderFindUsagesPresenter
  {
    /// <summary>
    /// None maps to a null presenter style, which skips formatting and uses the fallbacks.
    /// </summary>
    public enum RiderFindUsagePresenterStyle
    {
      Short,
      Full,
      Member,
      Type,
      None
    }

    /// <summary>
    /// Only this style sets a length limit, 20.
    /// </summary>
    private static readonly DeclaredElementPresenterStyle ourShortStyle = new DeclaredElementPresenterStyle
    {
      ShowParameterTypes = true,
      ShowParameterNames = false,
      ShowName = NameStyle.QUALIFIED,
      ShowType = TypeStyle.NONE,
      ShowTypesQualified = false,
      LengthLimit = 20
    };

    /// <summary>
    /// Shows parameter names and types plus field value types, with types qualified.
    /// </summary>
    private static readonly DeclaredElementPresenterStyle ourFullStyle = new DeclaredElementPresenterStyle
    {
      ShowParameterTypes = true,
      ShowParameterNames = true,
      ShowName = NameStyle.QUALIFIED_LINE_NUMBER,
      ShowType = TypeStyle.FIELD_VALUE_TYPE,
      ShowTypesQualified = true
    };

    private static readonly DeclaredElementPresenterStyle ourMemberStyle = new DeclaredElementPresenterStyle
    {
      ShowParameterTypes = true,
      ShowParameterNames = false,
      ShowName = NameStyle.QUALIFIED,
      ShowType = TypeStyle.NONE,
      ShowTypesQualified = false
    };

    /// <summary>
    /// Same as the member style except that names are fully qualified.
    /// </summary>
    private static readonly DeclaredElementPresenterStyle ourTypeStyle = new DeclaredElementPresenterStyle
    {
      ShowParameterTypes = true,
      ShowParameterNames = false,
      ShowName = NameStyle.FULLY_QUALIFIED,
      ShowType = TypeStyle.NONE,
      ShowTypesQualified = false
    };

    private static readonly Dictionary<RiderFindUsagePresenterStyle, DeclaredElementPresenterStyle> ourStyles =
      new Dictionary<RiderFindUsagePresenterStyle, DeclaredElementPresenterStyle>
      {
        {RiderFindUsagePresenterStyle.Short, ourShortStyle},
        {RiderFindUsagePresenterStyle.Full, ourFullStyle},
        {RiderFindUsagePresenterStyle.Member, ourMemberStyle},
        {RiderFindUsagePresenterStyle.Type, ourTypeStyle},
        {RiderFindUsagePresenterStyle.None, null},
      };

    private static string GetName(IDeclaredElement element, DeclaredElementPresenterStyle style)
    {
      // Only CLR declared elements can use the language presenter.
      if (element is IClrDeclaredElement clrDeclaredElement)
      {
        var formatter = clrDeclaredElement.PresentationLanguage.DeclaredElementPresenter();
        if (formatter != null && style != null)
        {
          var result = formatter.Format(style, clrDeclaredElement, clrDeclaredElement.IdSubstitution,
            out var marking);
          // A null result or null Text falls back to the short name.
          return result?.Text ?? element.ShortName;
        }

        // Reached when the presenter or the style is null, e.g. with None a compiled type yields
        // its full CLR name.
        if (clrDeclaredElement is CompiledTypeElement ce)
        {
          return ce.GetClrName().FullName;
        }
      }

      // Namespaces give their qualified name regardless of style.
      if (element is INamespace ns)
        return ns.QualifiedName;

      return element.ShortName;
    }

    public static string GetName(IDeclaredElement element, RiderFindUsagePresenterStyle style)
    {
      // The cookie sets a universal context only if none is already set, for the duration of
      // formatting.
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        // Every enum value is in the map, so the throw below is reached only for values outside
        // the enum.
        if (ourStyles.ContainsKey(style))
          return GetName(element, ourStyles[style]);

        throw new NotSupportedException();
      }
    }

    public static string GetShortName(IDeclaredElement element)
    {
      return GetName(element, RiderFindUsagePresenterStyle.Short);
    }

    public static string GetFullName(IDeclaredElement element)
    {
      return GetName(element, RiderFindUsagePresenterStyle.Full);
    }
  }
}
