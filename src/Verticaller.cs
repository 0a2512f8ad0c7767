/*
 * Sizes and switches one set of side verticals (zips, rails or ropes) between posts, splitting the
 * span with a chained Second instance when it is too wide for one part. ScaleWidth measures the
 * span from the pillar offsets, decides whether Second is needed, then positions both Main
 * transforms, drives their width scalers and retiles the extenders. Appearance picks which object
 * variants are active. The secondNeeded flag set by ScaleWidth also governs Show and SetTiling, so
 * for Second those follow the last ScaleWidth call.
 */
using UnityEngine;

[RequireComponent(typeof(Extender))]
public class Verticaller : MonoBehaviour
{
	public GameObject Main;
	public Verticaller Second;
	public PartScaler[] WidthScalers;

	[Header("Zips - Rails - Ropes")]
	public VerticalObject[] VerticalObjects;

	[Space(20)]
	public GameObject BoxSmall;
	public GameObject BoxLarge;

	[Space(20)]
	public GameObject[] VertiPlusObjects;
	public Extender[] Extenders;

	/// <summary>
	/// Largest span one part may cover; a longer span is split between this instance and Second.
	/// </summary>
	private const float frontMaxWidth = 6;
	/// <summary>
	/// Extra width added at the joint or at the free ends on terraces whose category is nonzero.
	/// </summary>
	private const float vertitexTwoOffset = 0.06f;

	private bool secondNeeded = false;
	private bool isInitParts = false;

	/// <summary>
	/// Second gets the same type and form. With isPlus set, both are then forced to type 0, form 0,
	/// so the plus variant always pairs with the first type whatever was passed.
	/// </summary>
	public void Appearance(int type = 0, int form = 0, bool isPlus = false)
	{
		Switch(type, form);

		for (int i = 0; i < VertiPlusObjects.Length; i++)
		{
			VertiPlusObjects[i].SetActive(isPlus);
		}

		if (Second != null)
		{
			Second.Switch(type, form);

			for (int i = 0; i < Second.VertiPlusObjects.Length; i++)
			{
				Second.VertiPlusObjects[i].SetActive(isPlus);
			}
		}

		if (isPlus)
		{
			Switch(0, 0);
			if (Second != null) Second.Switch(0, 0);
		}

		SetTiling();
	}
	private void SetTiling()
	{
		if (Extenders != null)
		{
			for (int i = 0; i < Extenders.Length; i++)
			{
				Extenders[i].SetTiling();
			}
		}
		// Second's extenders are retiled only while the span is split.
		if (Second != null && secondNeeded)
		{
			for (int i = 0; i < Second.Extenders.Length; i++)
			{
				Second.Extenders[i].SetTiling();
			}
		}
	}

	public void ScaleWidth(float[] pillarOffsets, Vertical vertical, float systemWidth)
	{
		// Example: offsets {0, 4, 8} give systemLength 8, above the 6 limit. pillarOffsets[1] = 4
		// is below it, so index becomes 1: this part spans 4, and Second starts at z 4 and spans
		// 4.
		float systemLength = pillarOffsets[pillarOffsets.Length - 1] - pillarOffsets[0];

		InitParts();

		float firstWidth = systemLength;
		float firstOffset = 0;
		float secondOffset = 0;

		if (Second != null)
		{
			if (systemLength > frontMaxWidth)
			{
				secondNeeded = true;
				// With only two pillars there is no inner post to split at, so the vertical is
				// hidden and deselected.
				if (pillarOffsets.Length > 2)
				{
					int index = 0;
					if (pillarOffsets[1] < frontMaxWidth)
					{
						index = 1;
					}
					else
					{
						Show(false);
						vertical.selected = false;
					}

					// If the second pillar is already past the limit, index stays 0, so this part
					// gets zero width and Second spans the whole length, and both stay hidden.
					firstWidth = pillarOffsets[index] - pillarOffsets[0];
					float secondW = pillarOffsets[pillarOffsets.Length - 1] - pillarOffsets[index];

					//Solo per la terrazza, visto che su tutte le altre non può succedere nulla del genere
					if (ProjectController.Instance.actualProject.terrazza.cat != 0)
					{
						firstWidth += vertitexTwoOffset;
						secondW += vertitexTwoOffset;
						secondOffset = vertitexTwoOffset;
					}

					Second.Main.transform.localPosition = new Vector3(Second.Main.transform.localPosition.x, Second.Main.transform.localPosition.y, pillarOffsets[index] - secondOffset);
					for (int i = 0; i < Second.WidthScalers.Length; i++)
					{
						// Widths are passed to the scalers multiplied by 1000.
						Second.WidthScalers[i].Set(secondW * 1000);
					}

					if (index == 1)
					{
						Show(true);
						vertical.selected = true;
					}
				}
				else
				{
					Show(false);
					vertical.selected = false;
				}
			}
			else
			{
				secondNeeded = false;
				Show(true);
				vertical.selected = true;
			}
		}

		//Solo per la terrazza, visto che su tutte le altre non può succedere nulla del genere
		if (!secondNeeded && ProjectController.Instance.actualProject.terrazza.cat != 0)
		{
			// Example: offsets {0.5, 5} in a system 6 wide add 0.06 on both sides, so this part
			// starts at 0.44 and is 4.62 wide.
			if (pillarOffsets[0] > 0)
			{
				firstOffset = -vertitexTwoOffset;
				firstWidth += vertitexTwoOffset;
			}
			if (pillarOffsets[pillarOffsets.Length - 1] < systemWidth)
			{
				firstWidth += vertitexTwoOffset;
			}
		}

		Main.transform.localPosition = new Vector3(Main.transform.localPosition.x, Main.transform.localPosition.y, pillarOffsets[0] + firstOffset);
		for (int i = 0; i < WidthScalers.Length; i++)
		{
			WidthScalers[i].Set(firstWidth * 1000);
		}

		SetTiling();
	}
	/// <summary>
	/// Runs the scalers' Offsets only once per instance, before any width is set, and cascades to
	/// Second.
	/// </summary>
	private void InitParts()
	{
		if (!isInitParts)
		{
			isInitParts = true;
			for (int i = 0; i < WidthScalers.Length; i++)
			{
				WidthScalers[i].Offsets();
			}

			if (Second != null)
			{
				Second.InitParts();
			}
		}
	}
	public void Show(bool isOn)
	{
		Main.SetActive(isOn);
		if (Second != null)
		{
			// Second is visible only when this instance is visible and the span is split.
			Second.Show(isOn && secondNeeded);
		}
	}

	/// <summary>
	/// Hides every variant of every vertical object, then shows the main objects of type and the
	/// objects of form within that type; both must be valid indices. Type 0 uses the large box, and
	/// any other type uses the small one.
	/// </summary>
	public void Switch(int type, int form)
	{
		for (int i = 0; i < VerticalObjects.Length; i++)
		{
			for (int p = 0; p < VerticalObjects[i].mainObjects.Length; p++)
			{
				VerticalObjects[i].mainObjects[p].SetActive(false);
			}

			for (int j = 0; j < VerticalObjects[i].formObjects.Length; j++)
			{
				for (int p = 0; p < VerticalObjects[i].formObjects[j].objects.Length; p++)
				{
					VerticalObjects[i].formObjects[j].objects[p].SetActive(false);
				}
			}
		}


		for (int i = 0; i < VerticalObjects[type].mainObjects.Length; i++)
		{
			VerticalObjects[type].mainObjects[i].SetActive(true);
		}

		for (int i = 0; i < VerticalObjects[type].formObjects[form].objects.Length; i++)
		{
			VerticalObjects[type].formObjects[form].objects[i].SetActive(true);
		}

		if (type == 0)
		{
			BoxSmall.SetActive(false);
			BoxLarge.SetActive(true);
		}
		else
		{
			BoxSmall.SetActive(true);
			BoxLarge.SetActive(false);
		}
	}

	/// <summary>
	/// Only this instance's extenders are moved; Second's extenders are not.
	/// </summary>
	public void InOut(float value)
	{
		for (int i = 0; i < Extenders.Length; i++)
		{
			Extenders[i].InOut(value);
		}
	}
}
