/*
 * Places this assembly's components in a zone that requires IIjentZone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Ijent;

[ZoneMarker]
public class ZoneMarker : IRequire<IIjentZone>;
