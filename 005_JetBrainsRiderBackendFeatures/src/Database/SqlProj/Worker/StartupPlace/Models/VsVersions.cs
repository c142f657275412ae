/*
 * Each member carries an explicit value that differs from the digits in its name.
 */
namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;

internal enum VsVersions
{
  Vs17 = 15,
  Vs19 = 16,
  Vs22 = 17
}
