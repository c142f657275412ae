/*
 * Holds the error text for a failed profile open. ToString returns it unchanged, and
 * DotTraceSdkException uses it as its message and string form.
 */
using System.Diagnostics.Contracts;
using JetBrains.Annotations;
using JetBrains.Common.Util.Events;
using JetBrains.Common.Util.Metadata;
using JetBrains.DotTrace.Sdk.SnapshotScope;
// MelbeTra disable once CheckNamespace

namespace JetBrains.DotTrace.Sdk;

public class ProfileOpenError
{
  public readonly string Error;
  public ProfileOpenError(string error)
  {
    Error = error;
  }

  public override string ToString()
  {
    return Error;
  }
}
