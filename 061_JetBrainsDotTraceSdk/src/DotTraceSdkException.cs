/*
 * Wraps a ProfileOpenError so that both Message and ToString return that error's text.
 */
using System;

namespace JetBrains.DotTrace.Sdk;

public class DotTraceSdkException : Exception
{
  private ProfileOpenError myError;

  public DotTraceSdkException(ProfileOpenError error) : base(error.ToString()) => myError = error;

  public override string ToString()
  {
    return myError.ToString();
  }
}
