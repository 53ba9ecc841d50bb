/*
 * MonoBehaviour that lets a GameObject carry a TileInfo value.
 */
using UnityEngine;

namespace SpriteTile
{
    public class SpriteTileInfo : MonoBehaviour
    {
        public TileInfo tileInfo;
    }
}
