/*
 * Collects problems in the order they are added. ToArray returns a copy, so later additions never
 * change an array already handed out.
 */
using System;
using System.Collections.Generic;

namespace LanraRio.Wpf.XamlReloader.Problems
{
  public class ProblemBag
  {
    private readonly List<Problem> myProblems = new();
    
    public void Add(string message, Exception exception = null, object context = null)
    {
      var problem = new Problem(message, exception, context);
      myProblems.Add(problem);
    }

    public Problem[] ToArray() => myProblems.ToArray();
  }
}
