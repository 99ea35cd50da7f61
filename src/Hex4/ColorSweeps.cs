using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The colour sweeps set off by one item (origin, e.g. a double rainbow): SetColors gives the
    /// colours to sweep, one wave a colour; AddSweep records a wave. The start colour of the next
    /// wave is the first colour not swept yet; the next colour within a wave is the one after the
    /// last swept colour, in the order given, that is not swept yet. Both are None when every
    /// colour is swept.
    /// </summary>
    public class ColorSweeps : IColorSweeps
    {
        private readonly List<ColorId> _colors = new List<ColorId>();
        private readonly List<ColorId> _swept = new List<ColorId>();

        public int sweepCount { get; private set; }

        public int colorCount
        {
            get { return _colors.Count; }
        }

        public int cascadeCount { get; set; }

        public Entitas.Entity origin { get; set; }

        /// <summary>Starts over with these colours: no sweep made yet.</summary>
        public void SetColors(IList<ColorId> colors)
        {
            _colors.Clear();
            _swept.Clear();
            sweepCount = 0;
            if (colors != null)
            {
                foreach (ColorId color in colors)
                {
                    if (!_colors.Contains(color))
                    {
                        _colors.Add(color);
                    }
                }
            }
        }

        public void AddSweep(ColorId colorId)
        {
            _swept.Add(colorId);
            sweepCount++;
        }

        public ColorId GetNextStartColor()
        {
            foreach (ColorId color in _colors)
            {
                if (!_swept.Contains(color))
                {
                    return color;
                }
            }
            return ColorId.None;
        }

        public ColorId GetNextSweepColor()
        {
            if (_swept.Count == 0)
            {
                return GetNextStartColor();
            }
            int last = _colors.IndexOf(_swept[_swept.Count - 1]);
            for (int i = 1; i <= _colors.Count; i++)
            {
                ColorId color = _colors[(last + i + _colors.Count) % _colors.Count];
                if (!_swept.Contains(color))
                {
                    return color;
                }
            }
            return ColorId.None;
        }
    }
}
