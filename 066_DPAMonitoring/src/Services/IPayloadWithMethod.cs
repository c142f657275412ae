/*
 * Exposes read-only method data for a payload: a Method, two MethodNameParts values and a module
 * name.
 */
using DPA.Core.Model;

namespace DPA.Monitoring.Services
{
  public interface IPayloadWithMethod
  {
    Method MethodDetails { get; }

    MethodNameParts Method { get; }

    MethodNameParts OriginalMethod { get; }

    string ModuleName { get; }
  }
}
