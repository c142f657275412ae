// Stand-in for the vendor platform's PsiComponentAttribute: a component of the code model of a solution.
using System;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  [AttributeUsage(AttributeTargets.Class)]
  public class PsiComponentAttribute : SolutionComponentAttribute
  {
    public PsiComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
