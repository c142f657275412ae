/*
 * Converts between the debugger's breakpoint types and the protocol models. ToCommonModel copies
 * the file and line of a protocol source position into the common type. ToRdModel maps each known
 * breakpoint variant to its protocol counterpart.
 */
using System;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.Rider.Model;
using SourcePositionInfo = JetBrains.MelbeTra.Feature.Services.Debugger.SourcePositionInfo;

namespace JetBrains.Rider.Backend.Features.Debugger.Utils
{
  public static class DebuggerBreakpointVariantsUtil
  {
    public static SourcePositionInfo ToCommonModel(this Rider.Model.SourcePositionInfo info)
    {
      return new SourcePositionInfo(info.File, info.Line);
    }

    public static BreakpointVariantModelBase ToRdModel(this IBreakpointVariant breakpointVariant)
    {
      BreakpointVariantModelBase model;
      switch (breakpointVariant)
      {
        case BreakpointVariant variant:
        {
          // Offsets, text and the multi-method flag are copied unchanged, so the protocol side
          // sees the same range the variant describes.
          model = new BreakpointVariantModel(variant.StartOffset, variant.EndOffset, variant.Text,
            variant.ContainingFunctionPresentation, variant.IsMultiMethodBreakpoint);
          break;
        }
        case DummyBreakpointVariant dummyBreakpointVariant:
        {
          model = new DummyBreakpointVariantModel();
          break;
        }
        default:
          // Any variant implementation without a protocol counterpart throws, so a new kind must
          // be added here.
          throw new ArgumentOutOfRangeException(nameof(breakpointVariant));
      }

      return model;
    }
  }
}
