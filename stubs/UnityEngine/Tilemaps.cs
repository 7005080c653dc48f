// A stand-in for the Unity engine: tilemaps, each cell one unit square from its object's position.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Tilemaps
{
    // A blank placeholder: there is no art.
    public class TileBase : Object
    {
    }

    public class Tilemap : Behaviour
    {
        internal readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        // Over the cells that hold tiles.
        public BoundsInt cellBounds => tiles.Count == 0 ? default : new BoundsInt(
            tiles.Keys.Min(c => c.x), tiles.Keys.Min(c => c.y), tiles.Keys.Min(c => c.z),
            tiles.Keys.Max(c => c.x) + 1, tiles.Keys.Max(c => c.y) + 1, tiles.Keys.Max(c => c.z) + 1);

        public TileBase[] GetTilesBlock(BoundsInt bounds)
        {
            var block = new List<TileBase>();
            for (int z = bounds.zMin; z < bounds.zMax; z++)
            {
                for (int y = bounds.yMin; y < bounds.yMax; y++)
                {
                    for (int x = bounds.xMin; x < bounds.xMax; x++)
                        block.Add(GetTile(new Vector3Int(x, y, z)));
                }
            }

            return block.ToArray();
        }

        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);

        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);

        // A null tile removes the one there.
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
                tiles.Remove(position);
            else
                tiles[position] = tile;
        }

        /// <summary>
        /// Unlike Unity, which converts through the parent grid's cell size and the object's full
        /// transform, this stub only adds the cell coordinates to the object's position and ignores
        /// rotation and scale.
        /// </summary>
        public Vector3 CellToWorld(Vector3Int cellPosition) => transform.position + new Vector3(cellPosition.x, cellPosition.y, cellPosition.z);

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var local = worldPosition - transform.position;
            return new Vector3Int((int)MathF.Floor(local.x), (int)MathF.Floor(local.y), (int)MathF.Floor(local.z));
        }
    }
}
