/*
 * Merges every RoofBarInfo's object and transform lists into a TerrazzaSystem and two PartScalers,
 * replacing each target array with a longer copy. Each call to Add appends the same entries again,
 * so a repeated call duplicates them. Every array involved must be non-null, since CopyTo is
 * called on each one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RoofBarAdder : MonoBehaviour
{
    public TerrazzaSystem System;
    public PartScaler ExtendScaler;
    public PartScaler RoofExtendScaler;
    public RoofBarInfo[] RoofBarInfos; 
    

    public void Add()
    {
        
        for (int i = 0; i < RoofBarInfos.Length; i++)
        {
            System.originaleObjects = AddGameObjects(System.originaleObjects, RoofBarInfos[i].originaleObjects);
            System.sempraObjects = AddGameObjects(System.sempraObjects, RoofBarInfos[i].sempraObjects);
            System.sObjects = AddGameObjects(System.sObjects, RoofBarInfos[i].sObjects);
            System.lObjects = AddGameObjects(System.lObjects, RoofBarInfos[i].lObjects);

            ExtendScaler.Lasts = AddTransforms(ExtendScaler.Lasts, RoofBarInfos[i].Lasts);
            ExtendScaler.Scalers = AddTransforms(ExtendScaler.Scalers, RoofBarInfos[i].Scalers);
            RoofExtendScaler.Scalers = AddTransforms(RoofExtendScaler.Scalers, RoofBarInfos[i].LedDesignScalers);
        }
    }


    private GameObject[] AddGameObjects(GameObject[] originals, GameObject[] additionals)
    {
        // Originals keep their indexes and additionals follow: 3 originals plus 2 additionals give
        // 5 slots, with the new ones at 3 and 4.
        GameObject[] combined = new GameObject[originals.Length + additionals.Length];
        originals.CopyTo(combined, 0);
        additionals.CopyTo(combined, originals.Length);
        return combined;
    }

    private Transform[] AddTransforms(Transform[] originals, Transform[] additionals)
    {
        Transform[] combined = new Transform[originals.Length + additionals.Length];
        originals.CopyTo(combined, 0);
        additionals.CopyTo(combined, originals.Length);
        return combined;
    }

    T[] ConcatArrays<T>(params T[][] p)
    {
        var position = 0;
        var outputArray = new T[p.Sum(a => a.Length)];
        foreach (var curr in p)
        {
            // The global:: prefix is needed because the System field hides the System namespace
            // inside this class.
            global::System.Array.Copy(curr, 0, outputArray, position, curr.Length);
            position += curr.Length;
        }

        return outputArray;
    }


}
