/*
 * Grid cells are identified by column and row, and two positions with the same coordinates count
 * as equal. A comparer applies the same rule and the same hash, so hashed sets and dictionaries
 * treat equal cells as one key.
 */
using System;
using System.Collections.Generic;

namespace TalviVan
{
    public class Position
    {
        public Position(int column, int row)
        {
            Column = column;
            Row = row;
        }
        public int Column { get; private set; }
        public int Row { get; private set; }

        public override int GetHashCode()
        {
            // Both coordinates are packed into one int. For example, column 2 and row 5 give
            // 20005, and pairs stay distinct while Row is between 0 and 9999.
            return 10000 * Column + Row;
        }

        public override bool Equals(object obj)
        {
            Position posObj = (Position)obj;
            return Column == posObj.Column && Row == posObj.Row;
        }

        public override string ToString()
        {
            return String.Format("col: {0}  row: {1}", Column, Row);
        }
    }

    class PositionComparer : IEqualityComparer<Position>
    {
        public PositionComparer()
        {
            
        }

        public bool Equals(Position x, Position y)
        {
            return x.Column == y.Column && x.Row == y.Row;
        }

        public int GetHashCode(Position pos)
        {
            // This uses the same formula as Position.GetHashCode, so both equality paths put a
            // cell in the same bucket.
            return 10000 * pos.Column + pos.Row;
        }
    }
}
