/*
 * Carries an ASP issue's method and a details factory behind the method and details payload
 * interfaces.
 */
using System;
using DPA.Core.Model;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services.EventHandlers.Asp;

public record AspIssuePayload(Method? MethodDetails, Func<OpenDetailsArgs> GetDetails) : IPayloadWithMethod, IPayloadWithDetails
{
  /// <summary>
  /// Prefers the async declaration method when one is set; OriginalMethod keeps the method's own
  /// name parts.
  /// </summary>
  public MethodNameParts Method => (MethodDetails.AsyncDeclarationMethod ?? MethodDetails).NameParts;

  public MethodNameParts OriginalMethod => MethodDetails.NameParts;

  public string ModuleName => MethodDetails.Module.Name;

  /// <summary>
  /// Invokes GetDetails on every read; nothing is cached.
  /// </summary>
  public OpenDetailsArgs Details => GetDetails();
}
