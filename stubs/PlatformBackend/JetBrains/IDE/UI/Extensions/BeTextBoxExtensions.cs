// Stand-in for the vendor platform's helpers of text boxes that the backend makes: an empty box, and
// a box that completes the names of the solution's items (the IDE completes; the box is handed on).
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeTextBoxExtensions
  {
    public static BeTextBox GetTextBox(this Lifetime lifetime) => new BeTextBox();

    public static BeTextBox WithProjectItemCompletion(this BeTextBox textBox, ISolution solution, Lifetime lifetime,
      IProjectModelElement contextElement = null, IList<IProjectModelElement> rootElements = null, Func<IProjectModelElement, bool> filter = null) => textBox;
  }
}
