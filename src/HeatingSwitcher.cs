/*
 * Turns on only the heating object at index type minus one, so type 3 shows element 2 and type 0
 * or any type past the array shows none.
 */
using UnityEngine;

public class HeatingSwitcher : MonoBehaviour
{
    public GameObject[] Heatings;

    public void Set(int type)
    {
        for (int i = 0; i < Heatings.Length; i++)
        {
            Heatings[i].SetActive((i) == (type-1)); //-1 and 5. onda burada açılmayacak
        }
    }
}
