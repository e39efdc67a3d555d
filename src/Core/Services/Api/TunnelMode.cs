/*
 * Values parsed from the TunnelMode setting: the generic tunnel, the PaxPos tunnel, or both.
 */
namespace SoSTunnel.Core.Services.Api
{
    public enum TunnelMode
    {
        GenericTunnel,
        PaxPosTunnel,
        Both
    }
}
