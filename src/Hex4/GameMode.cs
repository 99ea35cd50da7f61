/*
 * Two modes: Init (0, the default) and Running (1).
 */
namespace Alsanor.Hex4 {
    public enum GameMode { Init, Running }
}
