namespace Alsanor.Hex4
{
    /// <summary>
    /// A level editor brush: its icon, and what it puts into a cell of the level: its code in a
    /// layer's "types" (ConfigLayerId), and the colour, hitpoints and options codes it sets with it
    /// (null leaves the cell's code as it is).
    /// </summary>
    public class BrushData
    {
        public string spriteId;
        public string layerId;
        public string type;
        public string color;
        public string hitpoints;
        public string options;
    }
}
