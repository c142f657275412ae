// Stand-in for the vendor platform's LanguageAttribute: marks a service of one language, which the
// platform creates when that language's files ask for it.
using System;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.MelbeTra.Psi
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
  public sealed class LanguageAttribute : ComponentAttribute
  {
    public LanguageAttribute(Type languageType, Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation)
    {
      LanguageType = languageType;
    }

    public Type LanguageType { get; }
  }
}
