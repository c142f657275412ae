/*
 * Rewrites build events with code MSB3247 so the hint in their message names a Rider menu path.
 * Other events pass through unchanged.
 */
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.SolutionBuilder;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.NuGet.Build
{
  [ShellComponent]
  public class NuGetBuildEventPatcher : IBuildEventPatcher
  {
    public BuildEvent Patch(BuildEvent buildEvent)
    {
      var filePath = buildEvent.FilePath; 
      var message = buildEvent.Message;
      if (filePath != null && message != null)
      {
        if (buildEvent.Code == "MSB3247")
        {
          // The span runs from two characters past the first '.' to the next ')', inclusive.
          // Example: "A. B (x) C" removes "B (x)" and becomes "A. Project Options | Tools |
          // Generate Binding Redirects C".
          var postStart = message.IndexOf('.') + 2;
          var postEnd = message.IndexOf(')', postStart);
          message = message.Remove(postStart, postEnd - postStart + 1);
          message = message.Insert(postStart, "Project Options | Tools | Generate Binding Redirects");
          return buildEvent.ChangeMessage(message);
        }
      }

      return buildEvent;
    }
  }
}
