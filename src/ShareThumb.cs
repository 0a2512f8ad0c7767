/*
 * Shows a share thumbnail either as an add placeholder or as a preview texture fitted to its
 * aspect ratio, with select and selected marker images. Set fills it, Reset returns it to the
 * placeholder and SelectMe marks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareThumb : MonoBehaviour {
    public GameObject Add;
    public GameObject Preview;
    public RawImage PreviewImage;
    public AspectRatioFitter Fitter;
    public Image Select;
    public Image Selected;

    public void Set(Texture2D newPreview) {
        PreviewImage.texture = newPreview;
        // The float cast avoids integer division: 1920 by 1080 gives about 1.78 rather than 1.
        Fitter.aspectRatio = (float)newPreview.width / newPreview.height;
        Add.SetActive(false);
        Preview.SetActive(true);
        Select.enabled = true;
        Selected.enabled = false;
    }

    public void Reset() {
        Add.SetActive(true);
        Preview.SetActive(false);
        Select.enabled = true;
        Selected.enabled = false;
    }

    public void SelectMe() {
        Select.enabled = false;
        Selected.enabled = true;
    }
}
