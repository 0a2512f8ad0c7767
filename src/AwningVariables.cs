/*
 * Holds the Inspector-assigned references and offsets for an awning model's parts, grouped by
 * section with spacing in the Inspector. It has no logic of its own, so all behaviour depends on
 * whatever code reads these fields.
 */
using UnityEngine;

public class AwningVariables : MonoBehaviour {

    // AWNING
    public Transform[] ScaleWithParts;
    public Transform[] MoveWithParts;
    public Transform[] CenterParts;
    public Transform[] ScaleDepthParts;
    public Transform[] MoveDepthParts;
    public Transform[] RotaryParts;
    public Transform RotaryPivot;
    public Transform[] LeftOffsets;

    // HANDLES
    [Space(20)]
    public Transform WallHandleLeft;
    public Transform FrontHandleLeft;
    public Transform WallHandleRight;
    public Transform FrontHandleRight;

    // FABRIC
    [Space(20)]
    public Transform[] FabricPositions;

    // LED
    [Space(20)]
    public GameObject[] LedBars;
    public Transform LedParent;
    public Transform LedBar;
    public float ledBarOffset;

    // ROOF
    [Space(20)]
    public GameObject[] RoofParts;
    /// <summary>
    /// Each Variant is its own group of GameObjects, so a roof option can bundle several parts
    /// together.
    /// </summary>
    public Variant[] Variants;

    // FRONT LOW
    public Renderer[] FrontLowRenderers;

    // VOLANT
    [Space(20)]
    public Transform VolantStandard;
    public Renderer StandardRenderer;
    public VolantPlusSetter[] VolantPlusSetters;

    // FABRIC ROLL
    [Space(20)]
    public Transform FabricRoll;
    public float fabricRollOffset;

    // HEATING
    [Space(20)]
    public Distributor HeatingsBack;
    public HeatingSwitcher[] Heatings;
}

/// <summary>
/// Serializable lets Variant arrays appear and be saved in the Inspector as nested lists of parts.
/// </summary>
[System.Serializable]
public class Variant {
    public GameObject[] Parts;
}
