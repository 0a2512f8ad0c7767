/*
 * Configures one pillar: it places the pillar, sizes it through two PartScaler parts and shows
 * only the meshes of the chosen type and variant. It also toggles the LED stripe, highlight and
 * click-target objects. Init tags the pillar's PillarSelect with its set and index.
 */
using UnityEngine;

public class PillarSetter : MonoBehaviour {
	public PartScaler HeightScaler;
	public PartScaler LastPositioner;
	public Transform thisTransform;
	public PillarType[] pillarTypes;
	public PillarSelect PillarSelectScript;

	public GameObject HighlightUI;
	public GameObject ClickTarget;

	private readonly int offsetQuadTop = 20;
	private readonly int offsetOriginale = 40;
	private readonly int offsetFake = 5;

	[Header("LED - 400, 1600")]
	public Combination[] LedCombis;

	private bool isInit;

	private void Start() {
		Highlight(false);
		ClickMe(false);
	}

	/// <summary>
	/// Hides every combination, then for a type n above zero shows LedCombis[n - 1]; type 0 leaves
	/// all of them off.
	/// </summary>
	public void LedStripe(int type) {
		for (int i = 0; i < LedCombis.Length; i++) {
			for (int j = 0; j < LedCombis[i].objects.Length; j++) {
				LedCombis[i].objects[j].SetActive(false);
			}
		}

		if (type > 0) {
			for (int j = 0; j < LedCombis[type - 1].objects.Length; j++) {
				LedCombis[type - 1].objects[j].SetActive(true);
			}
		}
	}

	public void Highlight(bool isOn) {
		HighlightUI.SetActive(isOn);
	}

	public void ClickMe(bool isOn) {
		ClickTarget.SetActive(isOn);
	}

	/// <summary>
	/// Offsets runs on the scalers only at the first Init; later calls just update the selection
	/// data and switch the LEDs off.
	/// </summary>
	public void Init(int newSet, int newIndex) {
		PillarSelectScript.Set(new object[] { newSet, newIndex });
		if (!isInit) {
			isInit = true;
			HeightScaler.Offsets();
			LastPositioner.Offsets();
		}
		LedStripe(0);
	}

	public void Set(float posZ, float yFirst, int scaleY, int category, int type, int lmr, bool useDischarge) {
		thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, yFirst, posZ);

		// Height offset by type and category: type 0 adds 40 for category 0 and subtracts 20
		// otherwise, while other types add 5 for category 0 and nothing otherwise. For example,
		// scaleY 1000 with type 0 and category 1 gives HeightScaler 980, while LastPositioner gets
		// 1000.
		int offset = 0;
		if (type == 0) {
			if (category == 0) offset = offsetOriginale;
			else offset = -offsetQuadTop;
		} else {
			if (category == 0) offset = offsetFake;
		}

		HeightScaler.Set(scaleY+offset);
		LastPositioner.Set(scaleY);
		
		for (int i = 0; i < pillarTypes.Length; i++) {
			if (i == type) {
				Activate(pillarTypes[i].meshes, true);

				// For type 0 the meshes are narrowed to the one at index lmr, and exactly one of
				// discharges and noDischarges stays visible; other types only toggle discharges.
				if (type == 0) {
					Activate(pillarTypes[i].meshes, lmr);
					if (useDischarge) {
						Activate(pillarTypes[i].discharges, true);
						Activate(pillarTypes[i].noDischarges, false);
					} else {
						Activate(pillarTypes[i].noDischarges, true);
						Activate(pillarTypes[i].discharges, false);
					}
				} else {
					Activate(pillarTypes[i].meshes, true);
					Activate(pillarTypes[i].discharges, useDischarge);
				}
			} else {
				// Types that are not selected hide only their meshes; their discharge objects keep
				// whatever state they had.
				Activate(pillarTypes[i].meshes, false);
			}
		}
	}

	private void Activate(GameObject[] gameObjects, bool isOn) {
		for (int i = 0; i < gameObjects.Length; i++) {
			gameObjects[i].SetActive(isOn);
		}
	}

	private void Activate(GameObject[] gameObjects, int index) {
		for (int i = 0; i < gameObjects.Length; i++) {
			gameObjects[i].SetActive(i == index);
		}
	}
}
