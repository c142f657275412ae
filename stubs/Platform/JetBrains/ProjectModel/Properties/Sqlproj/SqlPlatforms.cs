// Stand-in for the vendor platform's SqlPlatforms: the database platforms a SQL project targets.
using System;

namespace JetBrains.ProjectModel.Properties.Sqlproj
{
  [Flags]
  public enum SqlPlatforms
  {
    Unknown = 0,
    Sql80 = 1 << 0,
    Sql90 = 1 << 1,
    Sql100 = 1 << 2,
    Sql110 = 1 << 3,
    Sql120 = 1 << 4,
    Sql130 = 1 << 5,
    Sql140 = 1 << 6,
    Sql150 = 1 << 7,
    Sql160 = 1 << 8,
    Sql170 = 1 << 9,
    Azure = 1 << 10,
    Synapse = 1 << 11,
    SynapseServerless = 1 << 12,
    FabricDw = 1 << 13,
    Fabric = 1 << 14
  }
}
