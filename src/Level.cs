using UnityEngine;

public class Level : Singleton<Level> {
    public GameObject FloorTile; // holds floor sprite
    public GameObject WallTile; // holds the wall sprite
    public int TileMapWidth; // number of tiles that span the x axis of the level
    public int TileMapHeight; // number of tiles that span the y axis of the level
    /// <summary>
    /// Read as 1 for wall and 0 for floor.
    /// </summary>
    public int[] TileMap; // holds the visual representation of the level w/e bitmask 1=wall, 0=floor
    public SpriteRenderer[] Tiles; // holds the physical objects that render
}
