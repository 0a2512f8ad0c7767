/*
 * Fills the controller's default fields for a fresh configuration, then hands off to the builder
 * for the chosen product category. TerrazzasStart sets colour, pillar layout, roof overhang, three
 * fabrics, roof, LED and stripe placeholders, and two under-system sets, one with a single front
 * position and one with two. Its closing switch then calls CreateTerrazzas, CreateSempras or
 * CreatePures. The defaults are instance fields of the controller, so they remain set after the
 * call. Order matters inside the method: the W50 array is built before both sets use it, and the
 * double set reads entries from the single set.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Linq;

#pragma warning disable 0162

public partial class TerrazzaController : MonoBehaviour
{
    /// <summary>
    /// Every call rebuilds all defaults from literals and reassigns the fields to new objects, so
    /// edits made to the earlier objects are not carried over. The category argument only chooses
    /// which builder runs at the end, and the defaults are the same for all three categories.
    /// Example: TerrazzasStart(Category.Pure) still assigns the terrazza pillar set and both UBE
    /// sets, then calls CreatePures.
    /// </summary>
    public void TerrazzasStart(Category category)
    {
		// The colour pairs a display name with three numeric components. These are separate
		// literals, so changing one does not update the others.
		defaultColor = new FenveroColor { name = "RAL 7319", r = 143, g = 150, b = 153 };
		// The pillars array holds eight entries, matching the second component 8 of the
		// nrOfPillars vector. Every entry starts with alignment unavailable, and with offset and
		// discharge available but unselected. Only the first entry differs: its sideOffset vector
		// starts at 0, where the other seven start at -1000. useLeftRight is marked unavailable
		// and sets no selected value.
		defaultPillarSet = new PillarSet {
			count = new ConditionsVector { key = "nrOfPillars", vector = new Vector3Int(2, 8, -1) },
			useLeftRight = new BoolValue { available = false },
			pillars = new Pillar[] { // right/left
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(0, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}},
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //u\l 
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //u\r
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //b\r
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //f\l back
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //b\l
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //f\l
				new Pillar{alignPillar = new BoolValue { available = false, selected = false}, useOffset = new BoolValue { available = true, selected = false}, sideOffset = new ConditionsVector { vector = new Vector3Int(-1000, 1000, 0) }, useDischarge = new BoolValue { available = true, selected = false}}, //f\r
            }
		};
		// types lists two names while roofOverhangs holds one entry, so the two arrays differ in
		// length. index is set to 0, the position of Originale in types.
		originaleModel = new ProductModel {
			index = 0, types = new string[] {"Originale", "Plus"},
			roofOverhangs = new ConditionsVector[] {
				new ConditionsVector { key = "roofOverhang", vector = new Vector3Int(0, 1000, 500)}, //Original
			}
		};
		// The vertical fabric allows five group keys, more than either roof fabric. Its default
		// fabric code is a separate literal and is not checked here against those groups.
		defaultVerticalFabric = new FabricModel { //Vorhang
			fabric = "86-2044",
			fabricGroupKeys = new string[] { "glasfaserscreen", "my_collections", "perluca", "starscreen", "soltis"}, tiling = 4
		};
		// Top and sub fabrics share the modern_basics_blue and my_collections groups; only the sub
		// fabric adds perluca.
		defaultTopFabric = new FabricModel {
			fabric = "3-847", fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" }, tiling = 4
		};
		// tiling is 24 here, six times the 4 used by the top and vertical fabrics.
		defaultSubFabric = new FabricModel {
			fabric = "3-880", fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections", "perluca" }, tiling = 24
		};
		// Only available is set, so the roof's other fields keep whatever value the type gives
		// them on construction.
		noRoof = new TerrazzaRoof { available = false };
		// The LED design starts available but unselected and switched off, with distance 500 and
		// offset 0 under the key useLEDTop.
		defaultLedDesign = new Led { key = "useLEDTop", available = true, selected = false, isOn = false, distance = 500, offset = 0 };
		// possibleTypes is null rather than an empty array, so any code that enumerates it has to
		// check for null first.
		noLedStripe = new LedStripe { roofAvailable = false, type = 0, possibleTypes = null };
		// w50Default is one array of eight WFifty entries. The same array object is assigned to
		// fiftys in the single set's Plus Mix system and in the double set's Front Plus Mix
		// system. Arrays are reference types, so replacing an entry through one system changes
		// what the other sees. Eight matches the length of frontTypes and of sevenTeens in those
		// systems.
		WFifty[] w50Default = new WFifty[8];
		// The loop creates a new WFifty per slot, each with its own sixteen-element array, so the
		// eight entries do not share element arrays. Assigning one instance to all slots would
		// leave them sharing a single elements array.
		for (int i = 0; i < w50Default.Length; i++) {
			// Each slot starts with count key w50count and vector (2, 4, 3), possible types 0 to
			// 3, and sixteen identical elements. Each element has type 1, autoWidth on, and zero
			// width and height. The declared size 16 must equal the number of initializers or the
			// code does not compile, so adding or removing an element means changing both.
			w50Default[i] = new WFifty { count = new ConditionsVector { key = "w50count", vector = new Vector3Int(2, 4, 3) }, possibleTypes = new int[] { 0, 1, 2, 3}, elements = new WFiftyElement[16] {
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
				new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
			}
			};
		}

		// The single-front set has one front position and three under systems, commented as
		// Original, Plus and Plus Mix. Original and Plus are built from identical literals:
		// classic and lower types 0, classics 0 to 3, lowers 0 to 2, one classic and one seventeen
		// with w17count (2, 4, 3), and one fifty with its own sixteen elements. Plus Mix instead
		// sets frontTypes to eight zeros and allows behinds 0 to 3 and betweens 0 to 2. It has two
		// classics and eight seventeens with w17count (2, 7, 4), and reuses w50Default.
		singleFrontUBE = new UBE {
			//Original
			frontPos = new int[] {1},
			underSystems = new UnderSystem[] {
				new UnderSystem { //Original
					// Original and Plus each build their own fifty and element arrays inline.
					// Editing a default here therefore does not change the Plus system, and both
					// literals must be edited to keep them equal. Plus Mix sets no classicType or
					// lowerType, so those fields keep whatever value the type gives them on
					// construction.
					classicType = 0, possibleClassics = new int[] { 0, 1, 2, 3 }, lowerType = 0, possibleLowers = new int[] { 0, 1, 2 },
					classics = new UbeClassic[] {new UbeClassic{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 4, 3)}}},
					sevenTeens = new WSevenTeen[] {new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 4, 3)}, useStulp = new BoolValue {available = true, selected = false} }}, //only when from front
					fiftys = new WFifty[] {new WFifty {count = new ConditionsVector{ key = "w50count", vector = new Vector3Int(2, 4, 3) }, possibleTypes = new int[] { 0, 1, 2, 3}, elements = new WFiftyElement[16] { 
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
					}},},//only when from front
				},
				new UnderSystem { //Plus
					classicType = 0, possibleClassics = new int[] { 0, 1, 2, 3 }, lowerType = 0, possibleLowers = new int[] { 0, 1, 2 },
					classics = new UbeClassic[] {new UbeClassic{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 4, 3)}}},
					sevenTeens = new WSevenTeen[] {new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 4, 3)}, useStulp = new BoolValue {available = true, selected = false} }}, //only when from front
					fiftys = new WFifty[] {new WFifty {count = new ConditionsVector{ key = "w50count", vector = new Vector3Int(2, 4, 3) }, possibleTypes = new int[] { 0, 1, 2, 3}, elements = new WFiftyElement[16] { 
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
						new WFiftyElement { type = 1, autoWidth = true, width = new ConditionsVector { key = "width", vector = Vector3Int.zero }, height = new ConditionsVector { key = "height", vector = Vector3Int.zero } },
					}},},//only when from front
				},
				new UnderSystem { //Plus Mix
					frontTypes = new int[8], possibleBehinds = new int[] { 0, 1, 2, 3 }, possibleBetweens = new int[] { 0, 1, 2 },
					classics = new UbeClassic[] {new UbeClassic{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}}, new UbeClassic{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}}},
					sevenTeens = new WSevenTeen[] {new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} }, //only when from front
					},
					fiftys = w50Default,
				}
			}
		};
		// The double-front set has two front positions and five under systems. Its first three
		// entries are read from singleFrontUBE.underSystems, so singleFrontUBE has to be assigned
		// before this statement. Index 3, commented Front Original, allows classics 0 and 1 only
		// and has one classic with key SuperLite and vector (1, 1, 1). It leaves sevenTeens and
		// fiftys null, so any code reading those arrays must check for null. Index 4, Front Plus
		// Mix, repeats the Plus Mix literals with eight seventeens and again uses w50Default.
		doubleFrontUBE = new UBE {
			frontPos = new int[] {1, 1},
			underSystems = new UnderSystem[] {
				singleFrontUBE.underSystems[0], singleFrontUBE.underSystems[1], singleFrontUBE.underSystems[2],
				new UnderSystem {//Front Original
					classicType = 0, possibleClassics = new int[] { 0, 1 },
					classics = new UbeClassic[] {new UbeClassic{ count = new ConditionsVector{ key = "SuperLite", vector = new Vector3Int(1, 1, 1) }}}, sevenTeens = null, fiftys = null, //doesnt need anything when from back
				},
				new UnderSystem {//Front Plus Mix
					frontTypes = new int[8], possibleBehinds = new int[] { 0, 1, 2, 3 }, possibleBetweens = new int[] { 0, 1, 2 },
					classics = new UbeClassic[] {new UbeClassic{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}}, new UbeClassic{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}}},
					sevenTeens = new WSevenTeen[] {new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
						new WSevenTeen{ count = new ConditionsVector{ key = "w17count", vector = new Vector3Int(2, 7, 4)}, useStulp = new BoolValue {available = true, selected = false} },
					}, fiftys = w50Default, //arbitrary, not available from back
				},
			}
        };

        // The switch runs after every default is in place, so the chosen builder sees the values
        // set above. A Category value outside the three named members, such as one cast from an
        // integer, matches default and builds nothing, leaving only the defaults.
        switch (category)
        {
            case (Category.Terrazzas):
				// Terrazzas is the only case that passes an argument, true; Sempras and Pures are
				// called without one.
				CreateTerrazzas(true);
                break;
            case (Category.Sempras):

                CreateSempras();
                break;
            case (Category.Pure):
                CreatePures();
                break;
            default:
                break;
        }
    }
}
