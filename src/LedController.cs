/*
 * Places the LED light models along an awning and keeps the project's LED settings in step. Init
 * builds a fixed pool of LED instances, switched off; Set later spreads as many of them as the
 * width needs and hides the rest. Show and Switch change visibility and light state and write them
 * into the awning project; SetBars changes visibility only. In terrazza mode the pool is empty and
 * nothing is stored.
 */
using UnityEngine;

public class LedController : MonoBehaviour
{
    public GameObject[] LedBars;
    public Transform LedPrefab;
    public Transform LedParent;
    AddOnSwitcher[] leds;
    float offset;

    public void Init(Awning awning)
    {
        int amount = 0;

        if (ProjectController.Instance.isTerrazza)
        {
            offset = 0;
            amount = 0;
        }
        else
        {
            // Offset goes from millimetres to units; it is the gap kept at each end in Set.
            offset = awning.led.offset * 0.001f;
            amount = Mathf.RoundToInt(awning.width.y / awning.led.distance);
            // One more than the spacing count, so a 4000 width with 500 spacing builds 9 LEDs.
            amount++;
        }

        leds = new AddOnSwitcher[amount];
        for (int i = 0; i < amount; i++)
        {
            Transform temp = Instantiate(LedPrefab, LedParent);
            temp.localScale = Vector3.one;
            temp.localPosition = Vector3.zero;
            AddOnSwitcher led = temp.GetComponent<AddOnSwitcher>();
            led.Switch(false);
            leds[i] = (led);
        }
    }


    public void Set(float width, float distance)
    {
        // Active count is bounded by the pool size from Init; entries past it stay hidden.
        int amount = Mathf.RoundToInt(width / distance);

        // Width 4, offset 0.1 and 8 LEDs give gap 3.8 / 7 ≈ 0.543, placing LEDs from 0.1 to 3.9;
        // with one LED or none, the gap is 0.
        float gap = amount > 1 ? (width - offset * 2) / (amount - 1) : 0;
        for (int i = 0; i < leds.Length; i++)
        {
            if (i < amount)
            {
                leds[i].transform.localPosition = Vector3.forward * (offset + i * gap);
                leds[i].gameObject.SetActive(true);
            }
            else
            {
                leds[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Message variant: the flag is read from element 1, which must be a bool.
    /// </summary>
    public void Show(object[] message)
    {
        Show((bool)message[1]);
    }

    public void Show(bool selected)
    {
        for (int i = 0; i < LedBars.Length; i++)
        {
            LedBars[i].SetActive(selected);
        }
        if (!ProjectController.Instance.isTerrazza)
        {
            // Undo is recorded before the project value changes, then the awning is rebuilt from
            // it.
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.awning.led.selected = selected;
            ProjectController.Instance.RefreshAwning(false);
        }
    }

    public void SetBars(bool selected)
    {
        for (int i = 0; i < LedBars.Length; i++)
        {
            LedBars[i].SetActive(selected);
        }
    }

    public void Switch(object[] message)
    {
        Switch((bool)message[1]);
    }

    public void Switch(bool isOn)
    {
        for (int i = 0; i < leds.Length; i++)
        {
            leds[i].Switch(isOn);
        }

        if (!ProjectController.Instance.isTerrazza)
        {
            ProjectController.Instance.actualProject.awning.led.isOn = isOn;
        }
        // Lights change the scene's look, so reflections are refreshed.
        QualityManager.Instance.RefreshReflection();
    }

}
