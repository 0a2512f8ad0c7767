/*
 * Runs the start screen: it may wipe saved data, applies or asks for the customer or retailer
 * mode, shows the tutorial carousel unless turned off, and handles the retailer sign-in form.
 * Choices persist in PlayerPrefs under three keys and are read on the next StartMainCanvas.
 * SelectVersion(1) only opens the login form; LoginManager calls SetVersion(1) on success or
 * LoginFailed otherwise. StartOver and Restart clear the project and rebuild the start state in a
 * coroutine, bracketed by the project controller's AddTask and RemoveTask calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    readonly string dontShowAgain = "dont";
    readonly string deleteUserData = "delete";
    readonly string customerVersion = "customer";

    readonly string[] loginTexts = { "Sign In", "Anmelden", "S'identifier", "Inloggen" };
    readonly string[] logoutTexts = { "Sign Out", "Abmelden", "Déconnexion", "Afmelden" };
    /// <summary>
    /// Indexed by version, so SetVersion accepts only 0 or 1.
    /// </summary>
    readonly float[] burgerHeights = { 334f, 418f}; // 160 64 64 160 ilk parçalar 64 aralıklar

    public Carousel CarouselScript;
    public GameObject[] ActivesOnStart;
    public GameObject[] InActivesOnStart;
    public GameObject SaveLastProject;

    public GameObject VersionUI;
    public GameObject LoginUI;
    public Text LoginText;
    public RectTransform BurgerContent;
    public RectTransform InspectorMenu;
    public RectTransform PartnerLink;
    public GameObject DimensionsButton;

    public Button RetailerLoginButton;
    public Toggle DontShowAgainToggle;

    public LoginManager Login;
    public Dimensioning[] AwningDimensions;

    string retailerId;
    string retailerEmail;
    string retailerPassword;

    public void StartMainCanvas()
    {
        // The flag set by SetDeleteUserData is acted on here, wiping PlayerPrefs and the stored
        // projects before anything else is read.
        if(PlayerPrefs.GetInt(deleteUserData, 0) == 1)
        {
            PlayerPrefs.DeleteAll();
            ProjectController.Instance.DeleteAll();
        }
        // Stays disabled until all three retailer fields hold text.
        RetailerLoginButton.interactable = false;
        int version = PlayerPrefs.GetInt(customerVersion, 99);

        // 99 means no mode has been chosen yet, so the user is asked.
        if(version == 99)
        {
            VersionUI.SetActive(true);
        }
        else
        {
            VersionUI.SetActive(false);
            SetVersion(version);
        }
        SetActives();
    }

    void Carousel()
    {
        if(PlayerPrefs.GetInt(dontShowAgain, 0) == 0)
        {
            CarouselScript.gameObject.SetActive(true);
            CarouselScript.StartCarousel();
            DontShowAgainToggle.isOn = false;
        }
        else
        {
            CarouselScript.gameObject.SetActive(false);
            DontShowAgainToggle.isOn = true;
        }
    }

    public void StartOver()
    {
        if (!ProjectController.Instance.isTerrazza)
        {
            for(int i = 0; i < AwningDimensions.Length; i++)
            {
                // Dimension displays are refreshed only in awning mode.
                AwningDimensions[i].Refresh(false);
            }
        }

        if (ProjectController.Instance.isDirty)
        {
            // With unsaved changes the user is asked first and the restart is left to that dialog.
            SaveLastProject.SetActive(true); //eski proje silinecek mi diye..
            return;
        }

        ProjectController.Instance.AddTask();
        Restart();
    }

    public void Restart()
    {
        ProjectController.Instance.AddTask();
        ProjectController.Instance.ClearProject();
        CarouselScript.gameObject.SetActive(false);
        StartCoroutine("RestartCo");
    }

    IEnumerator RestartCo()
    {
        // Waits for Unity to free assets of the cleared project before rebuilding the start state.
        yield return Resources.UnloadUnusedAssets();
        SetActives();
        ProjectController.Instance.LoadAllProjects();
        MyHomeController.Instance.Reset();
        // Balances the AddTask in Restart.
        ProjectController.Instance.RemoveTask();
    }

    void SetActives()
    {
        //bir proje opndu sonra startovere basıldıktan sonra bunların etkilenmemesi için
        for (int i = 0; i < ActivesOnStart.Length; i++)
        {
            ActivesOnStart[i].SetActive(true);
        }

        for (int i = 0; i < InActivesOnStart.Length; i++)
        {
            InActivesOnStart[i].SetActive(false);
        }
    }

    public void DontShowAgain(bool isOn)
    {
        int temp = 0;
        if (isOn)
        {
            // Stored as 1 or 0; Carousel skips the tutorial only when the value is 1.
            temp = 1;
        }
        
        PlayerPrefs.SetInt(dontShowAgain, temp);
        PlayerPrefs.Save();
        DontShowAgainToggle.isOn = isOn;
    }

    public void SelectVersion(int version)
    {
        //0 for user
        //1 for dealer
        switch (version)
        {
            case 0:
                SetVersion(version);
                break;
            case 1:
                LoginUI.SetActive(true);
                break;
        }
    }

    public void LoginFailed()
    {
        LoginUI.SetActive(true);
    }

    public void SetVersion(int version)
    {
        PlayerPrefs.SetInt(customerVersion, version);
        PlayerPrefs.Save();

        ProjectController.Instance.customerVersion = version;
        // Only version 1 counts as signed in, which Signing uses to choose between sign-out and
        // showing the login form.
        ProjectController.Instance.retailerSignedIn = version == 1;

        if (version == 0)
        {
            DimensionsButton.SetActive(false);
            // Label is picked by language index, so actualLng must be 0 to 3.
            LoginText.text = loginTexts[LanguageController.Instance.actualLng];

            PartnerLink.gameObject.SetActive(true);
            // Lifts the menu's bottom edge by the partner link's height so the link does not cover
            // it.
            InspectorMenu.offsetMin = new Vector2(InspectorMenu.offsetMin.x, PartnerLink.sizeDelta.y);
        }
        else
        {
            DimensionsButton.SetActive(true);
            LoginText.text = logoutTexts[LanguageController.Instance.actualLng];
            PartnerLink.gameObject.SetActive(false);
            InspectorMenu.offsetMin = new Vector2(InspectorMenu.offsetMin.x, 0);
        }
        BurgerContent.sizeDelta = new Vector2(BurgerContent.sizeDelta.x, burgerHeights[version]);
        Carousel();
    }

    public void RetailerEmail(string email)
    {
        retailerEmail = email;
        // CheckInputs runs only once a field passes its length threshold, so input shorter than
        // that leaves the button as it was.
        if(retailerEmail.Length > 5)
        {
            CheckInputs();
        }
    }

    public void RetailerID(string id)
    {
        retailerId = id;
        if (retailerId.Length > 3)
        {
            CheckInputs();
        }
    }

    public void RetailerPassword(string password)
    {
        retailerPassword = password;
        if (retailerPassword.Length > 3)
        {
            CheckInputs();
        }
    }

    void CheckInputs()
    {
        if (string.IsNullOrEmpty(retailerEmail) || string.IsNullOrEmpty(retailerId) || string.IsNullOrEmpty(retailerPassword))
        {
            RetailerLoginButton.interactable = false;
        }
        else
        {
            RetailerLoginButton.interactable = true;
        }
    }

    public void RetailerLogin()
    {
        int id = 0;

        // If the text is not an integer, TryParse leaves id at 0 and that is sent.
        int.TryParse(retailerId, NumberStyles.Integer, LanguageController.Instance.culture, out id);

        StartCoroutine(Login.Submit(id, retailerEmail, retailerPassword));
    }

    public void RetailerLogout()
    {
        // Signing out is just a return to customer mode, which also updates labels and layout.
        SetVersion(0);
    }

    public void Signing()
    {
        if(ProjectController.Instance.retailerSignedIn)
        {
            RetailerLogout();
        }
        else
        {
            LoginUI.SetActive(true);
        }
    }

    public void SetDeleteUserData(bool deleteOnNextStart)
    {
        if (deleteOnNextStart)
        {
            PlayerPrefs.SetInt(deleteUserData, 1);
        }
        else
        {
            PlayerPrefs.SetInt(deleteUserData, 0);
        }
        PlayerPrefs.Save();
    }

}
