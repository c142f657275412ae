/*
 * Converts the IL viewer's CodeType values into the matching RdIlViewerCodeType values of the
 * Rider protocol model.
 */
using JetBrains.Diagnostics;
using JetBrains.MelbeTra.ExternalSources.ILViewer;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.IlViewer;

public static class CodeTypeEx
{
  public static RdIlViewerCodeType ToRdIlViewerCodeType(this CodeType codeType)
  {
    switch (codeType)
    {
      case CodeType.Ansi: return RdIlViewerCodeType.Ansi;
      case CodeType.Native: return RdIlViewerCodeType.Native;
      case CodeType.Throw: return RdIlViewerCodeType.Throw;
      // An unhandled value is logged as an error instead of thrown, and then falls through to
      // return Ansi.
      default:
        Logger.GetLogger(typeof(CodeTypeEx)).Error($"Unknown code type: {codeType}.");
        break;
    }

    return RdIlViewerCodeType.Ansi;
  }
}
