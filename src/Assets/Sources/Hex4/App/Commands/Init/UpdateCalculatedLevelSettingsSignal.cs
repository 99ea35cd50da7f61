/*
 * An empty internal class with no members, fields or behaviour.
 */
namespace Assets.Sources.Hex4.App.Commands.Init
{
    internal class UpdateCalculatedLevelSettingsSignal
    {
    }
}
