/*
 * Resolves a metadata type to the helper's runtime type object, substituting generic arguments
 * first, and rebuilds array types around their element type.
 */
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client
{
  public static class DebuggingHelperEx
  {
    // Array type is element type + array dimensionality, so array-derived assembly should also be substituted.
    public static TValue GetTypeObject<TValue>(this IDebuggingHelper<TValue> debuggingHelper,
      IMetadataType metadataType,
      IDictionary<IMetadataTypeParameter, IMetadataType> substitution,
      IStackFrame stackFrame) where TValue : class
    {
      // Arrays are unwrapped to their innermost element. For int[][], the loop runs twice, so
      // dimension is 2 and the element is int.
      if (metadataType is IMetadataArrayType subjArr)
      {
        var subj = (IMetadataType)subjArr;
        var dimension = 0;
        while (subj is IMetadataArrayType arr)
        {
          subj = arr.ElementType;
          dimension += 1;
        }

        // Substitution is applied only to the innermost element, because the array wrappers have
        // already been stripped.
        subj = subj.SubstituteGenericArguments(substitution);
        var target = debuggingHelper.GetTypeObject(stackFrame, subj);
        for (var i = 0; i < dimension; i++)
        {
          // Each pass wraps one level back on. In the example, int becomes int[] and then int[][].
          target = debuggingHelper.MakeArrayType(stackFrame, target);
        }

        return target;
      }

      return debuggingHelper.GetTypeObject(stackFrame, metadataType.SubstituteGenericArguments(substitution));
    }
  }
}
