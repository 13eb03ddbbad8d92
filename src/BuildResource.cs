/*
 * Caches the building sprites under a lazily created single instance, loading them from Resources
 * on first use. The load order is the base Buildings folder, then Buildings_2 through Buildings_9,
 * then the three QD folders. Both getters reload whenever the cache is null or empty, so an empty
 * load is retried on every call. RemoveBuilds drops the cache so that the next get loads again.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class BuildResource
{

    private List<Sprite> buildingSprites;

    private static BuildResource instance = null;

    public static BuildResource getInstance()
    {
        if (instance == null)
        {
            instance = new BuildResource();
        }
        return instance;
    }

    public void LoadBuilds()
    {
        if (buildingSprites == null || buildingSprites.Count == 0)
        {
            buildingSprites = new List<Sprite>();

            buildingSprites = Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings").ToList();

            // i runs from 2 to 9, adding eight numbered folders after the base folder.
            for (int i = 2; i < 10; i++)
            {
                buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_" + i).ToList());
            }

            buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_QD_1").ToList());

            buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_QD_2").ToList());

            buildingSprites.AddRange(Resources.LoadAll<Sprite>("JalsaTro_Material/Buildings_QD_3").ToList());
        }
    }

    public Sprite GetBuildingSprite(string name)
    {
        if (buildingSprites == null || buildingSprites.Count == 0)
        {
            LoadBuilds();
        }
        // Returns the first sprite with that name in load order, so an earlier folder wins on
        // duplicate names; returns null if none matches.
        return buildingSprites.FirstOrDefault(c => c.name == name);
    }

    public List<Sprite> GetBuildingSprites()
    {
        if (buildingSprites == null || buildingSprites.Count == 0)
        {
            LoadBuilds();
        }
        // Hands out the cached list itself, so a caller that adds to or removes from it changes
        // what later calls see.
        return buildingSprites;
    }

    public void RemoveBuilds()
    {
        if (buildingSprites != null)
        {
            while (buildingSprites.Count > 0)
            {
                buildingSprites.RemoveAt(0);
            }

            // Setting the field to null makes the next GetBuildingSprite or GetBuildingSprites
            // call run LoadBuilds again.
            buildingSprites = null;
        }
    }
}
