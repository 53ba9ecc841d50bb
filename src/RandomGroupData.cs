using System.Collections.Generic;

namespace SpriteTile
{
    /// <summary>
    /// The random groups of one set, each a list of tiles to choose among.
    /// </summary>
    public class RandomGroupData
    {
        public List<List<TileInfo>> randomGroups;

        public RandomGroupData(List<List<TileInfo>> randomGroups)
        {
            this.randomGroups = randomGroups;
        }
    }
}
