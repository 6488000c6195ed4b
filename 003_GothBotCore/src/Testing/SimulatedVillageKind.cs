/*
 * Single-member enum; Player is zero, the value a default holds.
 */
namespace GothBot.Core.Testing
{
    public enum SimulatedVillageKind { Player }
}
