/*
 * Shows the plus-part combination that matches which of three verticals are selected, and hides
 * the standard parts while any combination is on.
 */
using UnityEngine;

public class VertiPlusser : MonoBehaviour
{
	[Header("L-R-LR-F-LF-RF-LRF")]
	public Combination[] Combinations;
	public GameObject[] Standards;

	public void Set(Vertical[] verticals)
	{
		// Bits 1, 2 and 4 for verticals 0, 1 and 2 give values 1 to 7 in the header's order. For
		// example, 0 and 2 selected give 5, which is Combinations[4], LF. This needs at least
		// three verticals and seven combinations.
		int index = 0;
		if (verticals[0].selected)
		{
			index += 1;
		}
		if (verticals[1].selected)
		{
			index += 2;
		}
		if (verticals[2].selected)
		{
			index += 4;
		}

		Off();
		if (index > 0)
		{
			for (int i = 0; i < Combinations[index - 1].objects.Length; i++)
			{
				Combinations[index - 1].objects[i].SetActive(true);
			}

			for (int i = 0; i < Standards.Length; i++)
			{
				Standards[i].SetActive(false);
			}
		}
	}
	public void Off()
	{
		for (int i = 0; i < Combinations.Length; i++)
		{
			for (int j = 0; j < Combinations[i].objects.Length; j++)
			{
				Combinations[i].objects[j].SetActive(false);
			}
		}

		for (int i = 0; i < Standards.Length; i++)
		{
			Standards[i].SetActive(true);
		}
	}
}
