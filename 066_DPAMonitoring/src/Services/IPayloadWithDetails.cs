/*
 * Exposes, through one read-only property, the OpenDetailsArgs value that a payload carries.
 */
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services
{
  public interface IPayloadWithDetails
  {
    OpenDetailsArgs Details { get; }
  }
}
