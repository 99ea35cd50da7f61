using System.Collections.Generic;
using System.Text;

namespace Alsanor.Hex4
{
    /// <summary>
    /// One layer matrix of a level (the types, hitpoints, colors, options or connections of the
    /// fields, items, covers or tutorial layer): one character per cell, width cells a row. In the
    /// level config a matrix is a list of rows, each a string of width characters; a row or cell
    /// that is missing reads as the fill character.
    /// </summary>
    public class LevelMatrix
    {
        private readonly char[] _cells;

        public int width { get; private set; }
        public int height { get; private set; }
        public char fill { get; private set; }

        public LevelMatrix(int width, int height, char fill)
        {
            this.width = width;
            this.height = height;
            this.fill = fill;
            _cells = new char[width * height];
            for (int i = 0; i < _cells.Length; i++)
            {
                _cells[i] = fill;
            }
        }

        /// <summary>
        /// A matrix of width columns from config rows; it has one row per given row.
        /// </summary>
        public LevelMatrix(IList<string> rows, int width, char fill) : this(width, rows.Count, fill)
        {
            for (int y = 0; y < rows.Count; y++)
            {
                string row = rows[y] ?? string.Empty;
                for (int x = 0; x < width && x < row.Length; x++)
                {
                    _cells[y * width + x] = row[x];
                }
            }
        }

        public bool Contains(int x, int y)
        {
            return x >= 0 && x < width && y >= 0 && y < height;
        }

        /// <summary>
        /// The cell as a one-character string; outside the matrix, the fill character.
        /// </summary>
        public string Get(int x, int y)
        {
            return (Contains(x, y) ? _cells[y * width + x] : fill).ToString();
        }

        /// <summary>
        /// Stores the first character of value (the fill character for an empty value); a cell
        /// outside the matrix is ignored.
        /// </summary>
        public void Set(int x, int y, string value)
        {
            if (Contains(x, y))
            {
                _cells[y * width + x] = string.IsNullOrEmpty(value) ? fill : value[0];
            }
        }

        /// <summary>
        /// The rows as the level config stores them.
        /// </summary>
        public List<string> ToRows()
        {
            List<string> rows = new List<string>(height);
            StringBuilder row = new StringBuilder(width);
            for (int y = 0; y < height; y++)
            {
                row.Length = 0;
                row.Append(_cells, y * width, width);
                rows.Add(row.ToString());
            }
            return rows;
        }

        public LevelMatrix Clone()
        {
            return new LevelMatrix(ToRows(), width, fill);
        }
    }
}
