/*
 * Builds the 3D parts of one under-construction system from its stored data. Reset hides every
 * part. The side version of Set always shows the classic part and adds a 17-type or 50-type lower
 * part. The front version splits the front into sections and builds each section from its stored
 * front type. The 17-type parts are shown only when UbeController.CheckSeventeen accepts the size,
 * and that check also corrects the stored counts.
 */
using UnityEngine;

public class UbeSystem : MonoBehaviour {
	public ClassicSetter Classic;
	public SeventeenSetter[] Seventeens;
	public FiftySetter[] Fifties;
	public GameObject FrontUpperBar;
	private const float pillarWidth = 0.112f;
	
	public void Reset() {
		Classic.gameObject.SetActive(false);
		for (int i = 0; i < Seventeens.Length; i++) {
			Seventeens[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < Fifties.Length; i++) {
			Fifties[i].gameObject.SetActive(false);
		}
	}
	
	public void HighlightFifty(int part, int index) {
		Debug.Log(("HighlightFifty   " + part) + "   " + index);
	}
	
	public void ClickMe(bool isOn) {
		for (int i = 0; i < Fifties.Length; i++) {
			Fifties[i].ClickMe(isOn);
		}
	}

	public void Set(UnderSystem underSystem, int cat, int system, int width, int height, int heightFront, int frontGutterOffset, Vector3 startPos, bool useRightBar) {
		Classic.gameObject.SetActive(true);
		Classic.SetSide(underSystem.classics[0], cat, width, height, heightFront, frontGutterOffset, startPos, underSystem.classicType);
		
		// Lower type 1 is the 17 type, drawn in metres after the size check. Type 2 is the 50
		// type, drawn in millimetres. Any other value adds nothing.
		switch (underSystem.lowerType) {
			case 1 : {
				if (UbeController.Instance.CheckSeventeen(underSystem.sevenTeens[0], width, heightFront)) {
					Seventeens[0].gameObject.SetActive(true);
					Seventeens[0].Set(underSystem.sevenTeens[0], system, -1,width * 0.001f, heightFront * 0.001f, startPos, true, useRightBar);
				} else {
					Seventeens[0].gameObject.SetActive(false);
				}				
				break;
			}
			case 2 : {
				Fifties[0].gameObject.SetActive(true);
				Fifties[0].Set(underSystem.fiftys[0], 0, system , 0, width, heightFront, startPos);
				break;
			}
		}
	}

	// front
	public void Set(UnderSystem underSystem, int system, int pos, float width, int heightFront, Vector3 startPos, float[] pillarOffsets, bool useLeftBar, bool useRightBar) {
		// Position 0 gives one section over the full width. Position 1 gives one section per gap
		// between consecutive pillar offsets, so the offsets need at least two entries.
		int count = 1;
		if (pos == 1) {
			count = pillarOffsets.Length - 1;
		}

		for (int i = 0; i < count; i++) {
			float w = 0, p = 0;
			if (pos == 0) {
				w = width;
			} else {
				w = pillarOffsets[i + 1] - pillarOffsets[i];
				p = pillarOffsets[i];
			}

			// Sections are trimmed by the pillar width: a full pillar at an outer end and half a
			// pillar at a shared pillar. For example, offsets {0,2,4} give sections starting at
			// 0.112 and 2.056, each 1.832 wide.
			if (pos == 1) {
				if (count == 1) {
					p += pillarWidth;
					w -= pillarWidth * 2;
				} else if (i == 0) {
					p += pillarWidth;
					w -= pillarWidth * 1.5f;
				} else {
					p += pillarWidth * 0.5f;
					if (i == count - 1) {
						w -= pillarWidth * 1.5f;
					} else {
						w -= pillarWidth;
					}
				}
			}
			Vector3 pos0 = new Vector3(startPos.x, startPos.y, startPos.z + p);
			switch (underSystem.frontTypes[i]) {
				case 1 : {
					// Section widths are in metres and are converted to whole millimetres for the
					// check and for the 50-type and classic parts.
					if (UbeController.Instance.CheckSeventeen(underSystem.sevenTeens[i], (int)(w * 1000), heightFront)) {
						Seventeens[i].gameObject.SetActive(true);
						Seventeens[i].Set(underSystem.sevenTeens[i], system, pos, w, heightFront * 0.001f, pos0, useLeftBar, useRightBar);
					} else {
						Seventeens[i].gameObject.SetActive(false);
					}					
					break;
				}
				case 2 : {
					Fifties[i].gameObject.SetActive(true);
					Fifties[i].Set(underSystem.fiftys[i], pos, system, i, (int)(w * 1000), heightFront, pos0);
					break;
				}
				case 3 : {
					Classic.gameObject.SetActive(true);
					Classic.SetFront(underSystem.classics[i], 3, (int) (w * 1000), heightFront, pos0);
					break;
				}
			}
			// The bar is set on every pass, so its final state follows the last section's type.
			if (FrontUpperBar != null) {
				FrontUpperBar.SetActive(underSystem.frontTypes[i] == 1);
			}
		}
	}
}
