// Stand-in for the vendor platform's SolutionPerClientComponentAttribute: a solution component made
// once for each client of the kind given that the solution has.
using System;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.IDE.PerClientComponents
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class SolutionPerClientComponentAttribute : ComponentAttribute
  {
    public SolutionPerClientComponentAttribute(ClientKind clientKind) : base(Instantiation.LegacyDefault) { ClientKind = clientKind; }

    public ClientKind ClientKind { get; }
  }
}
