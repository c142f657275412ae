// Stand-in for the vendor platform's LanguageAttribute: marks a part of a language's support with
// the language it is for.
using System;

namespace JetBrains.MelbeTra.Psi
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class LanguageAttribute : Attribute
  {
    public LanguageAttribute(Type languageType) { LanguageType = languageType; }
    public Type LanguageType { get; }
  }
}
