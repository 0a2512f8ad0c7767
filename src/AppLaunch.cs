/*
 * Shows a fully opaque launch screen while the main camera and canvas are off. After the first
 * frame it turns them on, starts the intro, and fades the launch screen out before hiding it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AppLaunch : MonoBehaviour
{
    public GameObject LaunchCanvas, MainCanvas;
    public Intro IntroScript;

    public Camera MainEye;
    public Image Background;
    public RawImage Icon;
    public float speed = 50;
    
    private void Awake() {
        MainEye.enabled = false;
        MainCanvas.SetActive(false);
        Color col = new Color(1, 1, 1, 1);
        Background.color = col;
        Icon.color = col;
        LaunchCanvas.SetActive(true);
        StartCoroutine("Launch");
    }

    private IEnumerator Launch() {
        yield return new WaitForEndOfFrame();
        MainEye.enabled = true;
        MainCanvas.SetActive(true);
        IntroScript.StartMainCanvas();
        
        // Step starts at 101, so alpha starts just above 1 and falls by speed per second; at the
        // default speed of 50 the fade takes about two seconds.
        float step = 101f;
        while (step >= 0) {
            Color col = new Color(1, 1, 1, step * 0.01f);
            Background.color = col;
            Icon.color = col;
            yield return new WaitForEndOfFrame();
            step -= Time.deltaTime * speed;
        }
        
        LaunchCanvas.SetActive(false);
    }
}
