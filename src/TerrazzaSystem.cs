/*
 * Holds the scene references for one roof system, grouped under headers: pivots, roof, heating,
 * distributors, outline objects per variant, and details. It declares no methods.
 */
using UnityEngine;

public class TerrazzaSystem : MonoBehaviour
{
    public Vector3 startPosition;
    [Header("Objects")]
    public new Transform transform;
    public Transform[] rotationPivots;
    public Transform bearing;
    public SystemRoof roof;
    public HeatingSwitcher[] heatings;
    public Transform heatingBack;
    public PartScaler[] parts;
    [Header("Distributors")]
    public Distributor distributedRoofBars;
    public Distributor[] distributedLeds;
    public Distributor[] distributedDesignLeds;
    public Distributor[] distributedHeatingsBack;
    public Distributor[] distributedHeatingsFront;
    public Distributor distributedBearing;
    [Header("Outlines")]
    public GameObject[] originaleObjects;
    public GameObject[] sempraObjects;
    public GameObject[] sObjects;
    public GameObject[] lObjects;
    [Header("Details")]
    public RoofBarAdder roofBarAdder;
    public Shadower[] Toppers;
    public Shadower[] Subbers;
    public WallController walls;
    public Dimensioning[] Dimensions;
}
