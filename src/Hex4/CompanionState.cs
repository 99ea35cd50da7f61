namespace Alsanor.Hex4 {
    /// <summary>
    /// Implicit 0 to 5 in the order listed, with None as the default. Reordering changes the
    /// numbers of the members that move.
    /// </summary>
    public enum CompanionState {
        None, Charging, Ready, Activated, Running, Receiving
    }
}
