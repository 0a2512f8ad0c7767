/*
 * Sets the CheckMark image to the Add sprite when Switch gets true, otherwise to Delete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleGraphic : MonoBehaviour
{
    public Image CheckMark;
    public Sprite Add;
    public Sprite Delete;

    public void Switch(bool add)
    {
        if (add)
        {
            CheckMark.sprite = Add;
        }
        else
        {
            CheckMark.sprite = Delete;
        }
    }
}
