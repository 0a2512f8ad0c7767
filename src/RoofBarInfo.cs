/*
 * Holds one roof bar's objects and transforms, which RoofBarAdder appends into shared arrays.
 */
using UnityEngine;

public class RoofBarInfo : MonoBehaviour
{
    public GameObject[] originaleObjects;
    public GameObject[] sempraObjects;
    public GameObject[] sObjects;
    public GameObject[] lObjects;

    public Transform[] Lasts;
    public Transform[] Scalers;
    public Transform[] LedDesignScalers;
}
