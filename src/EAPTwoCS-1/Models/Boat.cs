/*
 * Holds one string list, which the code uses for both boat and PPID lists.
 */
using System.Collections.Generic;

namespace Models
{
    public class Boat
    {
        public List<string> BoatList;
    }
}
