/*
 * Wraps a list of TerrainGroup objects together with the index of the selected one, which starts
 * at 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpriteTile
{
    public class TerrainGroupData
    {
        public List<TerrainGroup> terrainGroups;
        public int selectedGroup;

        public TerrainGroupData()
        {
            terrainGroups = new List<TerrainGroup>();
            selectedGroup = 0;
        }

        public TerrainGroupData(List<TerrainGroup> terrainGroups)
        {
            // Keeps the caller's list reference, so later changes to that list show here.
            this.terrainGroups = terrainGroups;
            selectedGroup = 0;
        }
    }

}
