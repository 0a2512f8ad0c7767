/*
 * Keeps one scene-wide quality controller that maps a level, from 0 up to a platform cap, onto
 * Unity's quality setting, a reflection probe and post-processing effects. Start sets the cap and
 * the menu height. Init restores the saved level or a platform default, and both Init and Set
 * clamp against that cap, so any level set before Start runs becomes 0. Set saves the level to
 * PlayerPrefs, updates the toggle sprites, then refreshes bloom and the probe through SetBloom and
 * RefreshReflection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;


public class QualityManager : MonoBehaviour
{
    public PostProcessVolume Volume;
    public ReflectionProbe Probe;
    public Image[] QualityToggles;
    public Sprite On;
    public Sprite Off;
    public GameObject MaxToggle;
    public RectTransform Menu;
    /// <summary>
    /// Stays 0 until Start assigns 2 on macOS players or 3 elsewhere.
    /// </summary>
    int max;

    public static QualityManager Instance;

    public bool isVignette;
    public bool isBloom;
    public bool isAO;
    public bool isReflection;
    public bool isCC;
    public int level;
    readonly string qualityPrefs = "quality";

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }


    void Start()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            MaxToggle.SetActive(false);
            Menu.sizeDelta = new Vector2(Menu.sizeDelta.x, 334);
            max = 2;
        }
        else
        {
            MaxToggle.SetActive(true);
            Menu.sizeDelta = new Vector2(Menu.sizeDelta.x, 250);
            max = 3;
        }
    }

    public void Init()
    {
        // -1 marks that no level was ever saved; this local shadows the level field.
        int level = PlayerPrefs.GetInt(qualityPrefs, -1);
        if (level > -1)
        {
            Set(level);
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
                Set(0);
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                Set(1);
            else
                Set(2);
        }
    }

    /// <summary>
    /// Set Max available quality device
    /// </summary>
    public void Max()
    {
        Set(max);
    }


    /// <summary>
    /// Sets Quality of 3D environment 0 (Lowest) to 3 (Highest)
    /// </summary>
    /// <param name="newLevel"></param>
    public void Set(int newLevel)
    {
        // The flags below are cumulative thresholds: at level 2 reflection, vignette, AO and
        // colour grading are on, and only bloom, which needs level 3, stays off.
        level = Mathf.Clamp(newLevel, 0, max);
        QualitySettings.SetQualityLevel(level);

        isReflection = level > 0;
        Probe.enabled = isReflection;

        isVignette = level > 1;
        isBloom = level > 2;
        isAO = level > 1;
        isCC = level > 1;

        Volume.profile.TryGetSettings(out Vignette vignette);
        vignette.active = isVignette;

        Volume.profile.TryGetSettings(out AmbientOcclusion ao);
        ao.active = isAO;

        Volume.profile.TryGetSettings(out ColorGrading cc);
        cc.active = isCC;
        if (isCC)
        {
            // Extra contrast is given only at the platform's top level, so level 2 gets it on
            // macOS (cap 2) but not elsewhere (cap 3).
            if (level == max)
                cc.contrast.value = 10;
            else
                cc.contrast.value = 0;
        }

        SetBloom();
        RefreshReflection();

        PlayerPrefs.SetInt(qualityPrefs, level);
        PlayerPrefs.Save();

        for (int i = 0; i < QualityToggles.Length; i++)
            QualityToggles[i].sprite = Off;

        // QualityToggles needs an entry for every level up to max, or this index is out of range.
        QualityToggles[level].sprite = On;
    }


    public void SetBloom(bool isOn = true)
    {
        Volume.profile.TryGetSettings(out Bloom bloom);

        if (!isOn)
        {
            bloom.active = false;
            return;
        }

        if (isBloom)
        {
            float actualInt = ProjectController.Instance.actualProject.myHome.sunInt;
            if (actualInt < .5f)
            {
                bloom.active = true;
                // Bloom grows as the sun dims: sunInt 0.2 gives (0.5 - 0.2) * 20 = 6, sunInt 0
                // gives 10, and 0.5 or more turns it off.
                bloom.intensity.value = (.5f - actualInt) * 20f;
            }
            else
                bloom.active = false;
        }
        else
        {
            bloom.active = false;
        }
    }


    public void RefreshReflection()
    {
        if (Probe.isActiveAndEnabled)
        {
            // Stopping by name first leaves at most one render coroutine running; StopCoroutine
            // with a string only stops coroutines started with a string.
            StopCoroutine("RefreshReflectionCo");
            StartCoroutine("RefreshReflectionCo");
        }
    }

    IEnumerator RefreshReflectionCo()
    {
        yield return new WaitForEndOfFrame();

        int renderId = Probe.RenderProbe();
        while (!Probe.IsFinishedRendering(renderId))
        {
            yield return null;
        }
    }
}
