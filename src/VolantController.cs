/*
 * Drives the front valance. It builds the style menu and stores the chosen style and drop length
 * in the current awning or terrace project, then asks ProjectController to refresh. It also
 * applies mask textures, rotation, drop and tiling to the standard valance and the plus setters.
 * Set must run before ShowMenu, since ShowMenu indexes the buttons that Set creates. Style indices
 * are shared by volantKeys, VolantSprites, AlphaMasks and allowedTypes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VolantController : MonoBehaviour
{
	/// <summary>
	/// Set pairs each sprite with the key at the same index, so VolantSprites must not be longer
	/// than this array.
	/// </summary>
	public readonly string[] volantKeys = { "VolantNone", "Volant1", "Volant2", "Volant3", "Volant4", "VolantPlus" };

	public Texture[] AlphaMasks;
	public VolantPlusSetter[] PlusSetters;
	public Transform VolantStandard;
	public Renderer StandardRenderer;
	public Dimensioning[] AwningDimensions;

	[Space(20)]
	public GameObject VolantMenu;
	public RectTransform VolantParent;
	public RectTransform VolantPrefab;
	public Sprite[] VolantSprites;

	GameObject[] volantButtons;

	#region Singleton
	public static VolantController Instance;

	/// <summary>
	/// The first instance wins; later duplicates destroy their own GameObject.
	/// </summary>
	private void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}
	void OnApplicationQuit()
	{
		Instance = null;
	}
	#endregion

	public string GetKey(int index)
	{
		return volantKeys[index];
	}
	public Texture GetTexture(int index)
	{
		return VolantSprites[index].texture;
	}

	public void Set()
	{
		//Cleaning
		for (int i = 0; i < VolantParent.childCount; i++)
		{
			// Existing children are handed to VolantButton.Remove before the new buttons are
			// created.
			VolantParent.GetChild(i).GetComponent<VolantButton>().Remove();
		}

		volantButtons = new GameObject[VolantSprites.Length];

		//Instantiate
		for (int i = 0; i < volantButtons.Length; i++)
		{
			RectTransform button = Instantiate(VolantPrefab, VolantParent);
			button.localPosition = Vector3.zero;
			button.localScale = Vector3.one;

			button.GetComponent<VolantButton>().Set(VolantSprites[i], volantKeys[i], i, this);

			volantButtons[i] = button.gameObject;
		}

		//Fixing Scrollable height
		GridLayoutGroup gridLO = VolantParent.GetComponent<GridLayoutGroup>();
		float height = gridLO.padding.top;
		// Rows are counted for two columns. For example, 6 sprites give 3 rows, so the height is
		// padding.top plus 3 times the prefab height plus the vertical spacing.
		height += Mathf.Ceil(volantButtons.Length * 0.5f) * (VolantPrefab.sizeDelta.y + gridLO.spacing.y);
		VolantParent.sizeDelta = new Vector2(VolantParent.sizeDelta.x, height);
	}

	public void ShowMenu()
	{
		VolantMenu.SetActive(true);

		for (int i = 0; i < volantButtons.Length; i++)
		{
			volantButtons[i].SetActive(false);
		}

		// Every button is hidden first. Only the allowed type indices are shown again, and each
		// must be below the button count.
		int[] allowedTypes = new int[0];
		if (ProjectController.Instance.isTerrazza)
		{
			allowedTypes = ProjectController.Instance.actualProject.terrazza.addOns.volant.allowedTypes;
		}
		else
		{
			allowedTypes = ProjectController.Instance.actualProject.awning.volant.allowedTypes;
		}
		for (int i = 0; i < allowedTypes.Length; i++)
		{
			volantButtons[allowedTypes[i]].SetActive(true);
		}
	}
	/// <summary>
	/// The menu closes before the project is refreshed with the new type.
	/// </summary>
	public void Select(int index)
	{
		VolantMenu.SetActive(false);

		if (ProjectController.Instance.isTerrazza)
		{
			ProjectController.Instance.actualProject.terrazza.addOns.volant.type = index;
			ProjectController.Instance.RefreshTerrazza(true);
		}
		else
		{
			ProjectController.Instance.actualProject.awning.volant.type = index;
			ProjectController.Instance.RefreshAwning(true);
		}
	}

	public void Init(AwningVolant awningVolant)
	{
		int[] allowedTypes = awningVolant.allowedTypes;
		// With a single allowed type the standard valance stays hidden; otherwise its mask follows
		// the stored type.
		if (VolantStandard != null)
		{
			if (allowedTypes.Length > 1)
			{
				SetMask();
			}
			else
			{
				ShowStandard(false);
			}
		}

		if (PlusSetters != null)
		{
			for (int i = 0; i < PlusSetters.Length; i++)
			{
				SetPlus(i);
			}
		}
	}
	public void ShowStandard(bool isOn)
	{
		VolantStandard.gameObject.SetActive(isOn);
	}
	public void ShowPlus(int index, bool isOn, bool shouldRotate)
	{
		PlusSetters[index].Show(isOn, shouldRotate);
		float inOut = 0;
		if (ProjectController.Instance.isTerrazza)
		{
			inOut = ProjectController.Instance.actualProject.terrazza.addOns.volant.inOut;
		}
		else
		{
			inOut = ProjectController.Instance.actualProject.awning.volant.inOut;
		}

		// The stored drop is scaled by 0.001, so 300 becomes a local Y scale of 0.3.
		PlusSetters[index].InOut(inOut * 0.001f);
	}

	public void SetVertical(float angle)
	{
		if (VolantStandard != null)
		{
			VolantStandard.localEulerAngles = Vector3.forward * angle;
		}
		for (int i = 0; i < PlusSetters.Length; i++)
		{
			PlusSetters[i].SetVertical(angle);
		}
	}

	public void SwitchExtend(int index)
	{
		if (ProjectController.Instance.isTerrazza)
		{
			// Choosing an extension resets the drop to that extension's full length.
			ProjectController.Instance.actualProject.terrazza.addOns.volant.inOut = ProjectController.Instance.actualProject.terrazza.addOns.volant.possibleExt[index];
			ProjectController.Instance.actualProject.terrazza.addOns.volant.ext = index;
			ProjectController.Instance.RefreshTerrazza(true);
		}
		else
		{
			ProjectController.Instance.actualProject.awning.volant.inOut = ProjectController.Instance.actualProject.awning.volant.possibleExt[index];
			ProjectController.Instance.actualProject.awning.volant.ext = index;
			ProjectController.Instance.RefreshAwning(true);
		}
	}

	public void SetMask()
	{
		// Reads the terrace's type when a terrace is active, else the awning's. Type 0 hides the
		// standard valance and returns before the mask and tiling are touched.
		int maskIndex = ProjectController.Instance.isTerrazza ? ProjectController.Instance.actualProject.terrazza.addOns.volant.type : ProjectController.Instance.actualProject.awning.volant.type;

		//Standard Mask for volant
		if (maskIndex == 0)
		{
			ShowStandard(false);
			return;
		}
		else
		{
			ShowStandard(true);
		}

		//Set Mask
		if (AlphaMasks[maskIndex] != null)
		{
			ProjectController.Instance.VolantMaskMaterials[0].SetTexture("_OpacityTex", AlphaMasks[maskIndex]);
		}
		else
		{
			ProjectController.Instance.VolantMaskMaterials[0].SetTexture("_OpacityTex", null);
		}
		SetTiling();
	}
	public void SetPlus(int index)
	{
		// Fabric rotation on the plus part is requested only when the stored extension index is
		// above 0. The terrace's valance is read when a terrace is active, else the awning's.
		AwningVolant volant = ProjectController.Instance.isTerrazza ? ProjectController.Instance.actualProject.terrazza.addOns.volant : ProjectController.Instance.actualProject.awning.volant;
		if (volant.type == 0)
		{
			ShowPlus(index, false, false);
		}
		else
		{
			ShowPlus(index, true, volant.ext > 0);
			PlusSetters[index].SetTiling();
		}
	}
	public void IndexInOut(object[] message)
	{
		// message[1] must hold a boxed float, or the cast throws.
		float value = (float)message[1];

		if (ProjectController.Instance.isTerrazza)
		{
			// The drop is capped at the selected extension's length and then truncated to int. For
			// example, 450.7 with a 400 cap gives 400.
			value = Mathf.Min(value, ProjectController.Instance.actualProject.terrazza.addOns.volant.possibleExt[ProjectController.Instance.actualProject.terrazza.addOns.volant.ext]);

			ProjectController.Instance.actualProject.terrazza.addOns.volant.inOut = (int)value;
			ProjectController.Instance.RefreshTerrazza(true);
		}
		else
		{
			for (int i = 0; i < AwningDimensions.Length; i++)
			{
				// Dimension displays are paused before the awning refresh.
				AwningDimensions[i].Pause();
			}
			value = Mathf.Min(value, ProjectController.Instance.actualProject.awning.volant.possibleExt[ProjectController.Instance.actualProject.awning.volant.ext]);

			ProjectController.Instance.actualProject.awning.volant.inOut = (int)value;
			ProjectController.Instance.RefreshAwning(true);
		}
	}
	public void SetTiling()
	{
		if (VolantStandard != null)
		{
			Vector2 fabTiling = ProjectController.Instance.FabricMaterials[0].GetTextureScale("_MainTex");
			// Y tiling is the fabric's tiling per metre of projection times the drop scale. Fabric
			// Y 2, ext.z 3000 and a drop scale of 0.3 give 2 / 3 * 0.3 = 0.2.
			Vector2 texUsed = new Vector2(fabTiling.x, fabTiling.y / (ProjectController.Instance.actualProject.awning.ext.z * 0.001f) * VolantStandard.localScale.y);

			ProjectController.Instance.VolantMaskMaterials[0].SetTextureScale("_MainTex", texUsed);
			// The mask repeats twice per unit of parent width, rounded up, so a width of 4.2 gives
			// 9.
			ProjectController.Instance.VolantMaskMaterials[0].SetTextureScale("_OpacityTex", new Vector2(Mathf.Ceil(VolantStandard.parent.localScale.z * 2), 1));
		}

		for (int i = 0; i < PlusSetters.Length; i++)
		{
			PlusSetters[i].SetTiling();
		}
	}
}
