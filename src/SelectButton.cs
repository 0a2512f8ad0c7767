/*
 * One picker button for a wall or ground texture. It shows the texture, takes its name as a
 * translation key, and calls the home controller with its group and index when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectButton : MonoBehaviour
{
    public LanguageEntry Name;
    public RawImage Icon;
    public Button Select;

    public void Set(int group, int index, Texture texture, bool wall)
    {
        Name.key = texture.name;
        LanguageController.Instance.AddEntry(Name);

        // A white tint leaves the texture colours as they are.
        Icon.color = Color.white;
        Icon.texture = texture;

        if (wall)
        {
            // group and index are parameters, so each listener keeps the values from its own call.
            Select.onClick.AddListener(() => MyHomeController.Instance.SelectWall(group, index));
        }
        else
        {
            Select.onClick.AddListener(() => MyHomeController.Instance.SelectGround(group, index));
        }
    }
}
