/*
 * Turns off the CSS, HTML and JSON injection providers for C# literals, matched by injection ID.
 * Any other provider stays enabled.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi;

namespace JetBrains.Rider.Backend.Features.InjectedPsi;

[ZoneMarker(typeof(ILanguageCSharpZone))]
[Language(typeof(CSharpLanguage))]
public class CSharpRiderInjectorDisabler : IRiderInjectorDisabler
{
  /// <summary>
  /// Exact string match on the ID: any other spelling or casing falls through to false.
  /// </summary>
  public bool IsDisabled(IInjectorProviderInLiterals injector) =>
    injector.ProvidedInjectionID switch
    {
      "CSS" => true,
      "HTML" => true,
      "JSON" => true,
      _ => false,
    };
}
