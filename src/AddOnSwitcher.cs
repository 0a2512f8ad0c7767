/*
 * Swaps an add-on between its on and off materials and tilts its spotlight. Switch enables the
 * light only when one is assigned, while Set changes just the spot's X rotation.
 */
using UnityEngine;

public class AddOnSwitcher : MonoBehaviour
{
    public Renderer AddOnRenderer;
    public Material OnMaterial;
    public Material OffMaterial;
    public Light Spot;

    public void Set(float angle)
    {
        Transform spotTransform = Spot.transform;
        spotTransform.localEulerAngles = new Vector3(angle, spotTransform.localEulerAngles.y, spotTransform.localEulerAngles.z);
    }
    
    public void Switch(bool on)
    {
        if (on) 
        {
            AddOnRenderer.sharedMaterial = OnMaterial;
        }
        else
        {
            AddOnRenderer.sharedMaterial = OffMaterial;
        }

        if (Spot != null)
        {
            Spot.enabled = on;
        }
    }
}
