namespace Alsanor.Hex4
{
    /// <summary>
    /// Values for BoardItemLayer.cullingLayer, an int whose default is layer 0.
    /// </summary>
    public class CullingLayer
    {
        public const int Layer0 = 0;
    }
}
