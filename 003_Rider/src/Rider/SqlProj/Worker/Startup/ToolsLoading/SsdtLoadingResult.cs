/*
 * Outcome of SSDT loading. Exactly one constructor runs, setting either ToolsInfo or
 * FailureReason, and IsSuccessful just checks that ToolsInfo is present. Success wraps the tools
 * version and the supported provider names.
 */
using System.Collections.Generic;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Startup.ToolsLoading
{
  internal class SsdtLoadingResult
  {
    private SsdtLoadingResult(RdSsdtToolsInfo toolsInfo)
    {
      ToolsInfo = toolsInfo;
    }

    private SsdtLoadingResult(string reason)
    {
      FailureReason = reason;
    }

    public RdSsdtToolsInfo ToolsInfo { get; }
    public bool IsSuccessful => ToolsInfo != null;
    public string FailureReason { get; }

    public static SsdtLoadingResult Success(string toolsVersion, List<string> supportedDsp)
    {
      return new SsdtLoadingResult(new RdSsdtToolsInfo(toolsVersion, supportedDsp));
    }
    
    public static SsdtLoadingResult Failure(string reason)
    {
      return new SsdtLoadingResult(reason);
    }
  }
}
