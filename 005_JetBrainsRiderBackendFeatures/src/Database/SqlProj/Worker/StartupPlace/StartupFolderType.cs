/*
 * Three startup folder kinds; the last one covers its own version and any newer ones.
 */
namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace;

internal enum StartupFolderType
{
  VS17,
  VS19,
  VS22OrNewer
}
