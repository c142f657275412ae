// Stand-in for the vendor platform's ILocalizationEnvProvider: the environment that tells a process
// the IDE starts which language the IDE runs in.
using System.Collections.Generic;

namespace JetBrains.Application.I18n
{
  public interface ILocalizationEnvProvider
  {
    IReadOnlyDictionary<string, string> GetEnvironment();
  }
}
