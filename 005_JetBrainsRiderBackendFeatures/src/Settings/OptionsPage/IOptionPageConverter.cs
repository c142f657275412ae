/*
 * Converts an options page into protocol content when applicable, with a priority; the result may
 * be null.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage;

public interface IOptionPageConverter
{
  int Priority { get; }

  bool IsApplicable(IOptionsPage page);

  OptionsPageContentBase? Convert(Lifetime lifetime, IOptionsPage page);
}
