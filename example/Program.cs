/*
 * Runs SpriteTile from Main in three stages. First it hooks a TileSceneManager to one orthographic
 * camera and plays three frames with EngineFrame.Run, changing the camera between frames so the
 * registered callbacks print what each frame saw. Then it writes a 3 by 2 map as one sprite-group
 * set with SpriteFile.AddToData and reads it back with LoadGroupSets, using a TileManager that
 * maps guid 7 to a GameObject, and prints the cells, the property and the light. Last it tries
 * every TerrainLookup case against cell (0,0) of the loaded map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SpriteTile.Example
{
    /// <summary>
    /// Plays the engine's part on the stand-in: runs a TileSceneManager for a few frames, saves a
    /// small map as a sprite-group set and reads it back, and matches a cell against the terrain
    /// cases.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            // Scene manager: one orthographic camera, three frames.
            GameObject camObject = new GameObject();
            Camera cam = camObject.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5;
            TileSceneManager manager = new GameObject().AddComponent<TileSceneManager>();
            // The arguments are the cameras to watch and the callbacks for a move, a collider
            // update and a view refresh. SceneTests shows a move made after this call reported on
            // the next frame as the difference from the start, so the first frame here reports (2,
            // 1, 0).
            manager.SetCamera(new Transform[] { camObject.transform },
                (Vector3 delta, int camNumber) => Console.WriteLine("Camera " + camNumber + " moved by " + delta),
                () => Console.WriteLine("Colliders updated"),
                () => Console.WriteLine("Camera view refreshed"));
            manager.SetAnimationFunction((float deltaTime) => Console.WriteLine("Animation step of " + deltaTime + " s"));
            manager.SetAnimation(true);

            camObject.transform.position = new Vector3(2, 1, 0);
            EngineFrame.Run(0.02f);
            // Going from size 5 to 8 shows up on the next frame as a view refresh.
            // SetColliderUpdate asks for one collider update on that same frame; animation stays
            // on, so every frame passes 0.02 to the animation function.
            cam.orthographicSize = 8;
            manager.SetColliderUpdate();
            EngineFrame.Run(0.02f);
            // SceneTests shows a Z rotation reaching localEulerAngles on the next frame, after the
            // move callback has run, so the angles printed below read (0, 0, 45).
            manager.CameraRotation(CamRotation.Z, 45, 0);
            camObject.transform.position = new Vector3(3, 1, 0);
            EngineFrame.Run(0.02f);
            Console.WriteLine("Camera angles: " + camObject.transform.localEulerAngles);

            // Level data: a 3 by 2 map of tiles 4 and 5 of set 1, with one property and one light.
            GameObject door = new GameObject();
            TileManager tileManager = new TileManager(new Dictionary<int, GameObject> { { 7, door } });
            MapData map = new MapData(new Int2(3, 2), true);
            for (int i = 0; i < map.map.Length; i++)
            {
                // Cells are stored at x + y * 3, so index 0 to 5 gives tiles 4, 5, 4, 5, 4, 5. Row
                // 0 prints 1/4 1/5 1/4 and row 1 prints 1/5 1/4 1/5.
                map.map[i] = (short)(4 + i % 2);
                map.info[i] = 1;
            }
            PropertyInfo property = new PropertyInfo();
            property.f = 1.5f;
            property.s = "door";
            property.guid = 7;
            // Only the guid is set here, not go. On reading, the guid is looked up in tileManager,
            // so the output shows whether go came back as door.
            map.propertyDictionary[new Int2(1, 0)] = property;
            map.lightRefs[new Int2(2, 1)] = new Light(0, 0.8f);

            SpriteGroup group = new SpriteGroup();
            group.tileNumbers = new List<TileInfo> { new TileInfo(1, 4), new TileInfo(1, 5) };
            group.mapData = map;
            group.tileSize = new Vector2(1, 1);
            SpriteGroupData groupData = new SpriteGroupData();
            groupData.spriteGroups.Add(group);

            List<byte> bytes = new List<byte>();
            // A count of sets and the "grpdata" tag come before the set data. LoadGroupSets checks
            // the tag and gives null for any other tag.
            SpriteFile.AddToData(bytes, 1);
            SpriteFile.AddToData(bytes, "grpdata");
            SpriteFile.AddToData(bytes, groupData);
            Console.WriteLine("Saved " + bytes.Count + " bytes");

            int fIdx = 0;
            // fIdx moves past everything that is read. [0][0] is the map of the first group in the
            // first set.
            MapData loaded = SpriteFile.LoadGroupSets(bytes.ToArray(), ref fIdx, SpriteFile.LEVELVERSION, tileManager)[0][0];
            for (int y = 0; y < loaded.mapSize.y; y++)
            {
                string row = "Row " + y + ":";
                for (int x = 0; x < loaded.mapSize.x; x++)
                {
                    TileInfo tile = loaded.GetTile(new Int2(x, y));
                    row += " " + tile.set + "/" + tile.tile;
                }
                Console.WriteLine(row);
            }
            PropertyInfo loadedProperty = loaded.propertyDictionary[new Int2(1, 0)];
            Console.WriteLine("Property at (1,0): \"" + loadedProperty.s + "\", its GameObject came back: " + (loadedProperty.go == door));
            Light loadedLight = loaded.lightRefs[new Int2(2, 1)];
            Console.WriteLine("Light at (2,1): number " + loadedLight.number + ", intensity " + loadedLight.intensity);

            // Terrain: a group of tiles 4 to 16 of set 1, matched at the map's corner cell (0,0).
            TerrainGroup terrain = new TerrainGroup();
            // Only the first tile array is filled. Its 13 entries get tiles 4 to 16.
            for (int i = 0; i < 13; i++)
            {
                terrain.tileNumbers[0][i] = new TileInfo(1, 4 + i);
            }
            TerrainLookup[] lookups = TerrainLookup.InitializeTerrainLookups();
            Int2 cell = new Int2(0, 0);
            for (int i = 0; i < lookups.Length; i++)
            {
                // A case is printed only when FillsContain holds and EmptiesContain does not, so
                // several cases or none may print.
                if (lookups[i].FillsContain(cell, loaded, terrain) && !lookups[i].EmptiesContain(cell, loaded, terrain))
                {
                    Console.WriteLine("Cell (0,0) fits terrain case " + i);
                }
            }
        }
    }
}
