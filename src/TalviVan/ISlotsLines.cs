/*
 * Maps a line number to the list of item positions on that line.
 */
using System.Collections.Generic;

namespace TalviVan {
    public interface ISlotsLines
    {
        List<Position> GetItemPostions(int lineNo);
    }
}
