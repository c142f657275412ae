/*
 * Holds a SQL command's text, method, stack trace and a details factory, exposed through the
 * method and details interfaces.
 */
using System;
using DPA.Core.Model;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services.EventHandlers.Sql;

public record SqlCommandIssuePayload(string? CommandText, Method? MethodDetails, StackTrace? Stacktrace, Func<OpenDetailsArgs> GetDetails) : IPayloadWithMethod, IPayloadWithDetails
{
  /// <summary>
  /// Explicit implementation: the async-resolved name parts are reachable only through
  /// IPayloadWithMethod, while OriginalMethod stays public.
  /// </summary>
  MethodNameParts IPayloadWithMethod.Method => (MethodDetails.AsyncDeclarationMethod ?? MethodDetails).NameParts;

  public MethodNameParts OriginalMethod => MethodDetails.NameParts;

  public string ModuleName => MethodDetails.Module.Name;

  /// <summary>
  /// Calls GetDetails anew on each read.
  /// </summary>
  public OpenDetailsArgs Details => GetDetails();
}
