/*
 * Shows, rotates, extends and tiles one plus-style valance panel and its bottom bar. InOut sets
 * the drop as the panel's Y scale, moves the bar to the bottom and retiles. Show decides whether
 * the fabric UVs are transposed, and SetTiling reads that choice.
 */
using UnityEngine;

public class VolantPlusSetter : MonoBehaviour
{
	public GameObject Plus;
	public GameObject Standard;
	public Transform VolantPlus;
	public Transform PlusBar;
	public Renderer[] PlusRenderers;
	public MeshFilter[] MeshFilters;

	/// <summary>
	/// rotatedUVs swaps the corners (0,1) and (1,0), which transposes U and V on a four-vertex
	/// quad.
	/// </summary>
	readonly Vector2[] standardUVs = new Vector2[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) };
	readonly Vector2[] rotatedUVs = new Vector2[] { Vector2.zero, new Vector2(1, 0), Vector2.one, new Vector2(0, 1) };

	private bool isRotate = false;

	/// <summary>
	/// isRotate is set here and read by SetTiling, so the scale axes follow the UV orientation
	/// chosen by the last Show call.
	/// </summary>
	public void Show(bool isOn, bool shouldRotate)
	{
		if (Plus != null)
		{
			Plus.SetActive(isOn);
		}
		if (Standard != null)
		{
			Standard.SetActive(isOn);
		}
		VolantPlus.gameObject.SetActive(isOn);
		PlusBar.gameObject.SetActive(isOn);

		//Rotate
		isRotate = ColorFabricController.Instance.rotateOnVerticals && shouldRotate;

		RotateUV(isRotate);
	}

	public void RotateUV(bool rotate)
	{
		if (rotate)
		{
			// The two mesh filters always get opposite UV sets.
			MeshFilters[0].mesh.uv = rotatedUVs;
			MeshFilters[1].mesh.uv = standardUVs;
		}
		else
		{
			MeshFilters[0].mesh.uv = standardUVs;
			MeshFilters[1].mesh.uv = rotatedUVs;
		}
	}

	public void SetTiling()
	{
		float tiling;
		if (ProjectController.Instance.isTerrazza)
		{
			tiling = ProjectController.Instance.actualProject.terrazza.addOns.volant.tiling;
		}
		else
		{
			tiling = ProjectController.Instance.actualProject.awning.volant.tiling;
		}

		// Example: a parent Z scale of 5 and a tiling of 50 give 5 / 50 * 100 = 10 repeats across;
		// the drop is handled the same way on Y.
		float vertUsedX = VolantPlus.parent.localScale.z / tiling * 100f;
		float vertUsedY = VolantPlus.localScale.y / tiling * 100f;
		for (int i = 0; i < PlusRenderers.Length; i++)
		{
			if (isRotate)
			{
				// Because sharedMaterial is used, the tiling changes for every renderer that uses
				// that material.
				PlusRenderers[i].sharedMaterial.SetTextureScale("_MainTex", new Vector2(vertUsedY, vertUsedX));
			}
			else
			{
				PlusRenderers[i].sharedMaterial.SetTextureScale("_MainTex", new Vector2(vertUsedX, vertUsedY));
			}
		}
	}
	public void SetVertical(float angle)
	{
		//Volant Plus
		if (VolantPlus != null)
		{
			VolantPlus.localEulerAngles = Vector3.forward * angle;
		}

		//Bar Plus
		if (PlusBar != null)
		{
			PlusBar.parent.localEulerAngles = Vector3.forward * angle;
			// The bar sits at the panel's bottom edge, one drop length below its pivot.
			PlusBar.localPosition = new Vector3(PlusBar.localPosition.x, -VolantPlus.localScale.y, PlusBar.localPosition.z);
		}
	}

	public void InOut(float value)
	{
		VolantPlus.localScale = new Vector3(1, value, 1);
		if (PlusBar != null)
		{
			PlusBar.localPosition = new Vector3(PlusBar.localPosition.x, -VolantPlus.localScale.y, PlusBar.localPosition.z);
		}
		// Retiling is needed here because Y tiling depends on the new drop.
		SetTiling();
	}

}
