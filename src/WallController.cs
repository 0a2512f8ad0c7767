/*
 * Shows and sizes up to three walls around one system in a row of up to three. Init caches the
 * renderers and picks which walls exist for that system's position. Set then scales each wall's
 * height from a condition vector and hides walls with zero height.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
	public Transform[] Walls;

	private Renderer[] wallRenderers;
	private readonly float thickness = 0.2f;

	public void Init(int systemCount, int index)
	{
		wallRenderers = new Renderer[Walls.Length];

		for (int i = 0; i < Walls.Length; i++)
		{
			wallRenderers[i] = Walls[i].GetComponent<Renderer>();
		}

		// A single system gets all three walls. In a row of two or three, the middle wall 1 always
		// shows, wall 0 only on the first system and wall 2 only on the last. Any other count
		// hides all three.
		bool[] actives = new bool[3];
		switch (systemCount)
		{
			case 1:
				actives[0] = true;
				actives[1] = true;
				actives[2] = true;
				break;

			case 2:
				actives[0] = index == 0;
				actives[1] = true;
				actives[2] = index == 1;
				break;

			case 3:
				actives[0] = index == 0;
				actives[1] = true;
				actives[2] = index == 2;
				break;
		}

		Activate(actives);
	}

	private void Activate(bool[] isActive)
	{
		for (int i = 0; i < Walls.Length; i++)
		{
			Walls[i].gameObject.SetActive(isActive[i]);
		}
	}

	/// <summary>
	/// Init must run first because it fills wallRenderers, and walls needs at least as many entries
	/// as Walls.
	/// </summary>
	public void Set(ConditionsVector[] walls)
	{
		for (int i = 0; i < Walls.Length; i++)
		{
			Scale(i, walls[i].vector.z);
		}
	}
	private void Scale(int index, int value)
	{
		// A zero height disables only the renderer; the object itself stays active.
		wallRenderers[index].enabled = value != 0;

		Vector3 newScale = Vector3.one;
		// The height is scaled by 0.001, so 2500 gives 2.5.
		newScale.y = value * 0.001f;

		switch (index)
		{
			case 0:
			case 2:
				newScale.x = Walls[index].localScale.x + thickness;
				newScale.z = thickness;
				break;

			case 1:
				newScale.x = thickness;
				newScale.z = Walls[index].localScale.z + thickness;

				// Wall 1 is pulled back by half its thickness.
				Walls[index].localPosition = new Vector3(Walls[index].localPosition.x, Walls[index].localPosition.y, thickness * -0.5f);
				break;
		}

		Walls[index].localScale = newScale;
	}
}
