namespace Alsanor.Hex4
{
    /// <summary>
    /// Two board indices, the cells a drag went from and to (HandleDragInputSignal).
    /// </summary>
    public class PairData
    {
        public int first;
        public int second;

        public PairData()
        {
        }

        public PairData(int first, int second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
