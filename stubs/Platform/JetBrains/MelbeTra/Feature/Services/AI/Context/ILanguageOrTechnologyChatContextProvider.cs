// Stand-in for the vendor platform's ILanguageOrTechnologyChatContextProvider: names the language or
// technology of a code model's module for the AI assistant's chat, null where it is not its own.
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Feature.Services.AI.Context
{
  public interface ILanguageOrTechnologyChatContextProvider
  {
    string GetLanguageOrTechnologyPresentation(IPsiModule module);
  }
}
