/*
 * Data shapes for saved projects and the color catalog, read and written with Json.NET. A Project
 * holds one product model (awning, terrazza or home scene), and null ones are left out of the
 * JSON. ColorFabricController reads and writes these fields when a color, fabric or decor is
 * chosen and when fabric textures load for a saved project. FenveroColors and ColorSet mirror the
 * "colors" text asset.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;


[System.Serializable]
public class Project
{
    public string name;
    public string date;
    public string fileName;
    /// <summary>
    /// Null members are skipped when writing, so a saved project lists only the product it
    /// contains.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Awning awning;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Terrazza terrazza;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public MyHome myHome;
    
}

[System.Serializable]
public class Awning
{
    public string name;
    public int index;
    public int group;
    public int type;
    public Vector3Int width;
    public int twoArms;
    public Vector3Int ext;
    public int inOut;
    public Vector3Int height;
    public Vector3Int angle;
    public Vector3Int arms;
    public int consoleMinDist;
    public float depth;
    public float heightFront;
    public FenveroColor color;
    public string[] fabricGroupKeys;
    public Led led;
    public AwningVolant volant;
    public BoolValue roof;
    public Heating heating;
    /// <summary>
    /// Field initializers act as defaults when the JSON omits fabric or tiling, since Json.NET sets
    /// only the fields it finds.
    /// </summary>
    public string fabric = "3-831";
    /// <summary>
    /// Default texture tiling, matching the factor of 4 that SetTiling starts from.
    /// </summary>
    public int tiling = 4;
}

[System.Serializable]
public class AwningVolant
{
    public bool available;
    /// <summary>
    /// When set, the saved awning's volant fabric is loaded onto the plus materials at project
    /// start.
    /// </summary>
    public bool plus;
    public int type;
    public int[] allowedTypes;
    public int ext;
    public int[] possibleExt;
    public int inOut;
    /// <summary>
    /// Volant fabric name, resolved to a group path and front/back files at load.
    /// </summary>
    public string fabric;
    public string[] fabricGroupKeys;
    public int tiling;

    /// <summary>
    /// Only Sheet is named; other type numbers have no enum value.
    /// </summary>
    public enum Types
    {
        Sheet = 5
    }
}

[System.Serializable]
public class Led
{
    public string key;
    public bool available;
    public bool selected;
    public int offset;
    public int distance;
    public bool isOn;
}

[System.Serializable]
public class Terrazza : ICloneable
{
    /// <summary>
    /// Read as a number: 2 (Trend) keeps the decor materials when the metal color changes, and 3
    /// loads a fabric roof and writes the volant add-on.
    /// </summary>
    public int cat;
    public string key;
    public int index;
    public int group;
    public ConditionsVector[] widths;
    public ConditionsVector[] bldgWalls;
    public ConditionsVector[] depths;
    public ConditionsVector height;
    public ConditionsVector heightFront;
    public float pitch;
    public RoofGirder roofGirder;
    public FenveroColor color;
    public ProductModel model;
    public TerrazzaPillars terrazzaPillars;
    public ConditionsVector[] roofFrames;
    public AddOns addOns;
    public ConditionsVector[] walls;
    public UBE ube;
    public Shadowing shadowing;
    public BoolValue[] specials;

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares every nested object and array with the
    /// original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    /// <summary>
    /// Only Design (0) and Trend (2) are named; other cat values are used as plain numbers.
    /// </summary>
    public enum Cat
    {
        Design = 0,
        Trend = 2
    }

    public enum Walls
    {
        Left = 0
    }
}


[System.Serializable]
public class ProductModel
{
    public int index;
    public string[] types;
    public ConditionsVector[] roofOverhangs;
}


[System.Serializable]
public class RoofGirder
{
    public int index;
    public string[] types;
}

[System.Serializable]
public class Decor
{
    /// <summary>
    /// 0 means no decor; 1 to 5 select decorColors[mat - 1].
    /// </summary>
    public int mat;
    public string[] possibleDecors;
    public BoolValue decorRoof;
    public BoolValue decorSide;
    public BoolValue decorPillar;
}

[System.Serializable]
public class LedStripe
{
    public bool roofAvailable;
    public bool roofSelected;
    public int type;
    public string[] possibleTypes;
    public float colorValue;
}

[System.Serializable]
public class TerrazzaPillars
{
    public int typeIndex;
    public string[] types;
    public BoolValue steelInGutter;
    public PillarSet[] pillarSets;
}

[System.Serializable]
public class PillarSet
{
    public BoolValue useLeftRight;
    public string leftRightKey;
    public ConditionsVector count;
    public Pillar[] pillars;
}

[System.Serializable]
public class Pillar
{
    public BoolValue alignPillar;
    public BoolValue useOffset;
    public ConditionsVector sideOffset;
    public BoolValue useDischarge;
    public bool hidden;
}

[System.Serializable]
public class AddOns
{
    public Bearing bearings;
    public Led[] ledSystems;
    public Led ledDesign;
    public Heating heating;
    public RoofVents[] roofVents;
    public LedStripe ledStripe;
    public Decor decor;
    public AwningVolant volant;
    public BoolValue[] fabricBars;
    public BoolValue housing;
}

[System.Serializable]
public class RoofVents
{
    public BoolValue[] vents;
}

[System.Serializable]
public class Bearing
{
    public bool available;
    public bool selected;
    public bool[] centers;
    public ConditionsVector[] centerOffsets;
}

[System.Serializable]
public class Heating
{
    public int type;
    public int[] allowedTypes;

    public ConditionsVector[] backCounts;
    public ConditionsVector[] frontCounts;
    public ConditionsVector backHeight;
}

[System.Serializable]
public class UBE
{
    public UnderSystem[] underSystems;
    public int[] frontPos;
}

[System.Serializable]
public class UnderSystem
{
    public int classicType;
    public int[] possibleClassics;
    public int lowerType;
    public int[] possibleLowers;
    public int[] frontTypes;
    public int[] possibleBehinds;
    public int[] possibleBetweens;
    public UbeClassic[] classics;
    public WSevenTeen[] sevenTeens;
    public WFifty[] fiftys;
}


/// <summary>
/// Without the Serializable attribute Unity's own serializer skips this type, while Json.NET still
/// reads it.
/// </summary>
public class UbeClassic
{
    public ConditionsVector count;
}

[System.Serializable]
public class WSevenTeen
{
    public BoolValue useStulp;
    public ConditionsVector count;
}

[System.Serializable]
public class WFifty
{
    public ConditionsVector count;
    public WFiftyElement[] elements;
    public int[] possibleTypes;
}

/// <summary>
/// Also lacks Serializable, so only Json.NET fills it.
/// </summary>
public class WFiftyElement
{
    public bool autoWidth;
    public ConditionsVector width;
    public ConditionsVector height;
    public int type;
}

[System.Serializable]
public class Shadowing
{
    /// <summary>
    /// A non-null verticals array or pvCombi makes the vertical fabric load at project start.
    /// </summary>
    public Vertical[] verticals;
    public TopSub[] tops;
    public TopSub[] subs;
    public TerrazzaRoof roof;
    public PVCombi pvCombi;

    /// <summary>
    /// Name and tiling of the fabric on the verticals, written by SelectFabric type 1.
    /// </summary>
    public FabricModel verticalFabric;
    /// <summary>
    /// Written by SelectFabric type 3 and loaded only when tops is not null.
    /// </summary>
    public FabricModel topFabric;
    /// <summary>
    /// Written by SelectFabric type 2 and loaded only when subs is not null.
    /// </summary>
    public FabricModel subFabric;
}

[System.Serializable]
public class PVCombi
{
    public int combi;
    public string[] possibleForms;
    public int form;
}

[System.Serializable]
public class TerrazzaRoof
{
    public bool available;
    /// <summary>
    /// Roof fabric name, set by SelectFabric type 0 for a terrazza.
    /// </summary>
    public string fabric;
    public string[] fabricGroupKeys;
    public int tiling;
    public BoolValue extraColor;
    /// <summary>
    /// Set by SelectColor type 2.
    /// </summary>
    public FenveroColor color;
    public ConditionsVector segments;
    public ConditionsVector[] inOuts;
    public ConditionsVector[] partWidths;
    public ConditionsVector[] transportProfiles;
    public ConditionsVector extend;
}

[System.Serializable]
public class Vertical
{
    public string key;
    public string[] possibleTypes;
    public int type;
    public string[] possibleForms;
    public int form;
    public bool available;
    public bool selected;
    public int inOut;
    public BoolValue plus;
}

[System.Serializable]
public class TopSub
{
    public string key;
    public bool available;
    public bool selected;
    public ConditionsVector extend;
    public ConditionsVector inOut;
    public Led led;
    public BoolValue extra;
}

[System.Serializable]
public class MyHome
{
    public int wall;
    public int wallGroup;
    public int type;
    public int ground;
    public int groundGroup;
    /// <summary>
    /// Set by SelectColor type 1.
    /// </summary>
    public FenveroColor window;
    public Decoration[] decos;
    public int sunDir;
    public float sunInt;
    public BoolValue hide;
    public PictureComp[] comps;
}


[System.Serializable]
public class Decoration
{
    public int type;
    public Vector3Int pos;
    public int angle;
    public int scale;
}

[System.Serializable]
public class TextureGroup
{
    public string key;
    public Texture[] textures;
}

[System.Serializable]
public class PictureComp
{
    public Vector3Int pos;
    public Vector3Int rot;
    public int fov;
    public string file;
}

[System.Serializable]
public class FenveroColors
{
    public ColorSet[] colorSet;

}

[System.Serializable]
public class ColorSet
{
    /// <summary>
    /// Used as the name of the color group object built from this set.
    /// </summary>
    public string _id;
    public FenveroColor[] color;

}

[System.Serializable]
public class FenveroColor
{
    public string name;
    /// <summary>
    /// Channels run from 0 to 255; GetColor divides each by 255.
    /// </summary>
    public int r;
    public int g;
    public int b;
}
