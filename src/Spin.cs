/*
 * Animates an Image's radial fill along a curve while the object is enabled, reversing direction
 * on each pass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Spin : MonoBehaviour {
    public AnimationCurve Curve;
    public Image Spinner;

    private void OnEnable() {
        // Started by name so that StopCoroutine with the same name in OnDisable can stop it.
        StartCoroutine("Fill", true);
    }

    private void OnDisable() {
        StopCoroutine("Fill");
    }

    private IEnumerator Fill(bool clockwise) {
        Spinner.fillClockwise = clockwise;

        // Each pass lasts about one second of accumulated deltaTime. When it ends, the coroutine
        // restarts itself in the opposite direction, which plays the curve backwards.
        for(float f = 0; f <= 1; f += Time.deltaTime) {
            if(clockwise) {
                Spinner.fillAmount = Curve.Evaluate(f);
            }
            else {
                Spinner.fillAmount = Curve.Evaluate(1f - f);
            }

            yield return new WaitForEndOfFrame();
        }

        StartCoroutine("Fill", !clockwise);
    }
}
