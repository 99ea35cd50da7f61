namespace Alsanor.Hex4
{
    /// <summary>
    /// A group of level editor brushes: its icon, its brushes and the brush chosen when the
    /// category is selected.
    /// </summary>
    public class BrushCategory
    {
        public string spriteId;
        public BrushData[] types;
        public int startIndex;
    }
}
