/*
 * Contract through which individual literal injector providers can be switched off; an
 * implementation answers IsDisabled for each injector it is asked about.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.Intentions.Resolve;
using JetBrains.MelbeTra.Feature.Services.Resx;
using JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi;
using JetBrains.MelbeTra.Psi.Razor.Impl.Parsing.SecondaryLexers;
using JetBrains.MelbeTra.Psi.Razor.Injections.Impl;
using JetBrains.MelbeTra.Psi.Resx;

namespace JetBrains.Rider.Backend.Features.InjectedPsi
{
  public interface IRiderInjectorDisabler
  {
    bool IsDisabled(IInjectorProviderInLiterals injector);
  }
}
