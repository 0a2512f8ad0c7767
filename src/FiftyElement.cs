/*
 * Configures one element of a row. Init passes system, part and index to the pillar selection and
 * runs the parts' Offsets once. Set then places the element along z in millimetres, shows the
 * variant for element.type and resizes its parts.
 */
using UnityEngine;

public class FiftyElement : MonoBehaviour
{
    public GameObject[] FiftyTypes;
    public GameObject Frame;
    public PartScaler[] Parts;
    public Transform WindowFrame;
    public Transform WindowKnob;
    public PillarSelect PillarSelectScript;
    public GameObject HighlightUI;
    public RectTransform Marker;
    public GameObject ClickTarget;

    public Transform thisTransform;
    private bool isInit;
    public void Init(int system, int part, int index)
    {
        PillarSelectScript.Set(new object[] { system, part, index});
        if(isInit == false)
        {
            isInit = true;
            for (int i = 0; i < Parts.Length; i++)
            {
                Parts[i].Offsets();
            }
        }
    }

    public void Set(WFiftyElement element, int width, int heightFront, int zPos)
    {
        thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, thisTransform.localPosition.y, zPos * 0.001f);

        for (int i = 0; i < FiftyTypes.Length; i++)
        {
            // Type n shows FiftyTypes[n - 1]; type 0 shows no variant and also hides the frame.
            FiftyTypes[i].SetActive(i + 1 == element.type);
        }

        Frame.SetActive(element.type > 0);
        if(element.type == 2)
        {
            // Type 2 limits the height range to 0 through heightFront - 1000, and places the frame
            // at the chosen height and the knob 1000 above it.
            element.height.vector.x = 0;
            element.height.vector.y = heightFront - 1000;

            WindowFrame.localPosition = new Vector3(WindowFrame.localPosition.x, element.height.vector.z * 0.001f, WindowFrame.localPosition.z);
            WindowKnob.localPosition = new Vector3(WindowKnob.localPosition.x, (element.height.vector.z + 1000) * 0.001f, WindowKnob.localPosition.z);
        }

        for(int i = 0; i < Parts.Length; i++)
        {
            switch (Parts[i].direction)
            {
                case ProjectController.Directions.Width:
                    Parts[i].Set(width);
                    break;
                case ProjectController.Directions.HeightFront:
                    Parts[i].Set(heightFront);
                    break;
                case ProjectController.Directions.Height:
                    // Height parts get heightFront minus the chosen window height.
                    Parts[i].Set(heightFront - element.height.vector.z);
                    break;
            }
        }

        // The marker uses 0.1 units per millimetre.
        Marker.sizeDelta = new Vector2(width * 0.1f, heightFront * 0.1f);
    }

    public void Highlight(bool isOn)
    {
        HighlightUI.SetActive(isOn);
    }
}
