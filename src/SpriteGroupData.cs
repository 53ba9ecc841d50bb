using System.Collections.Generic;

namespace SpriteTile
{
    /// <summary>
    /// The sprite groups of one set.
    /// </summary>
    public class SpriteGroupData
    {
        public List<SpriteGroup> spriteGroups;

        public SpriteGroupData()
        {
            spriteGroups = new List<SpriteGroup>();
        }
    }
}
