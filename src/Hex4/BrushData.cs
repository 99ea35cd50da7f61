namespace Alsanor.Hex4
{
    /// <summary>
    /// A level editor brush: its icon.
    /// </summary>
    public class BrushData
    {
        public string spriteId;
    }
}
