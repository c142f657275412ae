using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using Microsoft.DiaSymReader;

namespace Debugger.Common.Utils
{
  public static class SymUnmanagedMethodEx
  {
    /// <summary>The documents of the method's sequence points; a failed native call is tried again, up to the count of attempts.</summary>
    [NotNull]
    public static IReadOnlyList<ISymUnmanagedDocument> GetDocumentsForMethodWithRetrying([NotNull] this ISymUnmanagedMethod method, int attempts)
    {
      for (var attempt = 1; ; attempt++)
      {
        try
        {
          var encMethod = (ISymEncUnmanagedMethod) method;
          Marshal.ThrowExceptionForHR(encMethod.GetDocumentsForMethodCount(out var count));
          var documents = new ISymUnmanagedDocument[count];
          Marshal.ThrowExceptionForHR(encMethod.GetDocumentsForMethod(count, out var read, documents));
          return read == count ? documents : documents.AsSpan(0, read).ToArray();
        }
        catch (COMException) when (attempt < attempts)
        {
        }
      }
    }
  }
}
