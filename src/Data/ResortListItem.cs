/*
 * Holds one resort entry's name and State_CC text, both empty strings until set.
 */
using PEXShared.Data;

namespace Weather.Data
{
    public class ResortListItem
    {
        public string Name = string.Empty;
        public string State_CC = string.Empty;
    }
}
