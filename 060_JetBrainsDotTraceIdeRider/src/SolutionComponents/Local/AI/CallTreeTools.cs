/*
 * Fetches a call subtree from the profile, converts it into a MethodData tree with an optional
 * child filter, and returns it as indented JSON. Both the request and the result are reported to
 * the activity reporter. Any failure is logged and replaced by a fixed message, so the caller
 * always gets text back.
 */
using System;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.DotTrace.Sdk;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public class CallTreeTools
  {
    private static readonly JsonSerializerOptions ourHumanReadable = new JsonSerializerOptions
    {
      WriteIndented = true,
      Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
      MaxDepth = 1024
    };
    
    private IProfile myProfile;
    private IAiActivityReport myReporter;
    private readonly ILogger myLogger;
    private Predicate<ITreeNode>? myFilter;
    
    public CallTreeTools([NotNull] IProfile profile, [NotNull] IAiActivityReport reporter, [CanBeNull] Predicate<ITreeNode> filter = null)
    {
      myProfile = profile;
      myReporter = reporter;
      myFilter = filter;
      myLogger = Logger.GetLogger<CallTreeTools>();
    }
    
    public async Task<string> GetSubTree(Lifetime lifetime, ulong? nodeId, UpdateRequestOptions updateOptions)
    {
      string? result = null;
      
      try
      {
        var childTree = await myProfile.GetCallTree(nodeId, updateOptions);

        myReporter.Report(ProfilerAiActivityType.Subtree, $"{nameof(GetSubTree)}({childTree.Fqn}:{nodeId})");

        var callTree = CreateMethodData(childTree);
        result = JsonSerializer.Serialize(callTree, ourHumanReadable);
      }
      catch (Exception exception)
      {
        myLogger.LogException(exception);
        result = "Error occured during call. Stop analysis and give result based on what you already analyzed.";
      }
      finally
      {
        // Runs on both paths, so the reporter also receives the error message.
        myReporter.Report(ProfilerAiActivityType.SubtreeResult, "GetSubTree result:" + Environment.NewLine + result);
      }

      return result;
    }

    private MethodData CreateMethodData(ITreeNode node)
    {
      // Leaves get null rather than an empty child array.
      if (!node.HasChildren || node.Children == null)
        return MethodData.Create(node, null);
      
      var children = node
        .Children
        .Where(childNode => myFilter == null || myFilter(childNode))
        .Select(childNode => CreateMethodData(childNode))
        .ToArray();
          
      return MethodData.Create(node, children);
    }
  }
}
