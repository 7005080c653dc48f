/*
 * Records every tile on this tilemap when it wakes, clears tiles where a Player touches it from
 * one side, and puts the recorded tiles back on reset. Awake fills two parallel lists, world
 * positions and tiles, in the same order. ResetHandler pairs them by index to restore each tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TrapTiles : Resettable
{
    Tilemap destructibleTilemap;
    BoundsInt bounds;
    TileBase[] allTiles;
    List<TileBase> tileBases;
    List<Vector3> availablePlaces;

    void Awake()
    {
        destructibleTilemap = GetComponent<Tilemap>();
        SubscribeToEvent();

        bounds = destructibleTilemap.cellBounds;
        allTiles = destructibleTilemap.GetTilesBlock(bounds);
        availablePlaces = new List<Vector3>();
        tileBases = new List<TileBase>();

        for (var x = destructibleTilemap.cellBounds.xMin; x < destructibleTilemap.cellBounds.xMax; x++)
        {
            for (var y = destructibleTilemap.cellBounds.yMin; y < destructibleTilemap.cellBounds.yMax; y++)
            {
                // Cells are local to the tilemap and its tiles lie on layer z 0, wherever the object
                // stands; tiles at other z layers are not recorded.
                Vector3Int localPlace = new Vector3Int(x, y, 0);
                Vector3 place = destructibleTilemap.CellToWorld(localPlace);
                if (destructibleTilemap.HasTile(localPlace))
                {
                    availablePlaces.Add(place);
                    tileBases.Add(destructibleTilemap.GetTile(localPlace));
                }
            }
        }
    }

    void Start()
    {
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Only a first contact normal with y below -0.5 clears tiles; any other contact leaves
            // the map as it is.
            if (collision.GetContact(0).normal.y < -0.5)
            {
                Vector3 hitPosition = Vector3.zero;
                foreach (ContactPoint2D hit in collision.contacts)
                {
                    hitPosition.x = hit.point.x;
                    // Moving the point half a unit down puts it inside the cell below the contact,
                    // not on its edge: a contact at y 3.0 looks up y 2.5.
                    hitPosition.y = hit.point.y - 0.5f;
                    destructibleTilemap.SetTile(destructibleTilemap.WorldToCell(hitPosition), null);
                }
            }
        }
    }

    public override void ResetHandler()
    {
        // Both lists are filled together in Awake, so their counts match.
        if (availablePlaces.Count == tileBases.Count)
        {
            for (int i = 0; i < availablePlaces.Count; i++)
            {
                // SetTile overwrites each cell, so tiles never cleared are just set again.
                destructibleTilemap.SetTile(destructibleTilemap.WorldToCell(availablePlaces[i]), tileBases[i]);
            }
        }
    }
}
