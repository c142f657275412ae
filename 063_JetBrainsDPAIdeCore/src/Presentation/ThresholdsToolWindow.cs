using System.Collections.Generic;
using DPA.Core.Model;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.DPA.Ide.Core.Presentation
{
  /// <summary>The tool window's tab of the thresholds that the analysis reports issues over: a row each, the kind of issue and its threshold.</summary>
  public class ThresholdsToolWindow
  {
    public ThresholdsToolWindow(DpaProtocolSolution solution, Lifetime lifetime)
    {
      var grid = new BeTreeGrid(new List<string> { "Issue", "Threshold" });
      solution.Thresholds.Advise(lifetime, thresholds =>
      {
        grid.Rows.Clear();
        foreach (var threshold in thresholds ?? new IssueThreshold[0])
        {
          var row = new BeGrid(GridOrientation.Horizontal);
          row.Items.Add(new BeLabel(threshold.IssueType.PresentFullName(), false));
          row.Items.Add(new BeLabel(threshold.Threshold.ToString(), false));
          grid.Rows.Add(row);
        }
      });
      Content = grid;
    }

    public BeControl Content { get; }
  }
}
