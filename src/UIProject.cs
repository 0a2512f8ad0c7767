/*
 * Shows one project tile. Set puts the same icon into every Icons image and keeps the part of
 * project.date before the first '_'. It writes the name and the formatted date into every Names
 * text, then wires the button to ProjectController.SelectProject(index). FormatDate rewrites the
 * stored date for a language index, and Select toggles the highlight object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProject : MonoBehaviour // SLOUZI PRO ZOBRAZOVANI UI PROJEKTU NA STRANCE PROJEKTY
{
    public Image[] Icons;

    public Text[] Names;

    public Button SelectButton;

    public GameObject Selected;


    /// <summary>
    /// Holds the date text before the first '_' of project.date, or the whole string if there is
    /// none; FormatDate reads it.
    /// </summary>
    private string enDate;

    public void Set(Project project, int index, Sprite icon)
    {
        
        foreach(Image image in Icons)
        {
            image.sprite = icon;
        }
        enDate = project.date.Split('_')[0];

        foreach (Text text in Names)
        {
            
            text.text = project.name + "\n" + FormatDate(LanguageController.Instance.actualLng);
        }


        SelectButton.onClick.AddListener(delegate { ProjectController.Instance.SelectProject(index); });
    }

    /// <summary>
    /// Language 0 returns the stored text as is. Any other language reverses the dash-separated
    /// parts, so "a-b-c" becomes "c.b.a". That path needs at least three parts. An empty or null
    /// stored date gives "".
    /// </summary>
    public string FormatDate(int lng)
    {
        string date = "";
        if(!string.IsNullOrEmpty(enDate))
        {
            if(lng == 0)
            {
                date = enDate;
            }
            else
            {
                string[] splt = enDate.Split('-');
                date = splt[2] + "." + splt[1] + "." + splt[0];
            }
        }
        return date;
    }

    public void Select(bool selected)
    {
        Selected.SetActive(selected);
    }

    /// <summary>
    /// Removes characters from the end until preferredWidth fits the rect width, then drops three
    /// more and adds "...".
    /// </summary>
    string FitToRect(Text textToFit)
    {
        string output = textToFit.text;
        float x = textToFit.rectTransform.sizeDelta.x;
        Debug.Log(textToFit.preferredWidth.ToString() + "  " + x.ToString());
        if (textToFit.preferredWidth > x)
        {
            while(textToFit.preferredWidth > x)
            {
                textToFit.text = textToFit.text.Substring(0, textToFit.text.Length - 1);
            }
            // The Text component keeps the shortened string without the dots; only the returned
            // string ends in "...".
            output = textToFit.text = textToFit.text.Substring(0, textToFit.text.Length - 3);
            output += "...";
        }
        return output;
    }
}
