/*
 * Holds a connection string, method, stack trace and a details factory, exposed through the method
 * and details interfaces.
 */
using System;
using DPA.Core.Model;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services.EventHandlers.Sql;

public record SqlConnectionIssuePayload(string? ConnectionString, Method? MethodDetails, StackTrace? Stacktrace, Func<OpenDetailsArgs> GetDetails) : IPayloadWithMethod, IPayloadWithDetails
{
  /// <summary>
  /// Explicit implementation, so callers must cast to IPayloadWithMethod to get the async
  /// declaration method's name parts.
  /// </summary>
  MethodNameParts IPayloadWithMethod.Method => (MethodDetails.AsyncDeclarationMethod ?? MethodDetails).NameParts;

  public MethodNameParts OriginalMethod => MethodDetails.NameParts;

  public string ModuleName => MethodDetails.Module.Name;

  /// <summary>
  /// Each read runs the GetDetails delegate again.
  /// </summary>
  public OpenDetailsArgs Details => GetDetails();
}
