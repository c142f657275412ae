/*
 * Maps DacFx message severities onto the worker's output kinds. Messages become Info, warnings and
 * errors keep their level, and any other value throws.
 */
using System;
using Rider.Sqlproj.Worker.Operations.Running;

namespace Rider.Sqlproj.Worker.Publish;

using Microsoft.SqlServer.Dac;

public static class Translators
{
  public static OutputKind ToOutputKind(this DacMessageType messageType)
  {
    return messageType switch
    {
        DacMessageType.Message => OutputKind.Info,
        DacMessageType.Warning => OutputKind.Warning,
        DacMessageType.Error => OutputKind.Error,
        _ => throw new ArgumentOutOfRangeException("Unknown message type: " + messageType)
    };
  }
}
