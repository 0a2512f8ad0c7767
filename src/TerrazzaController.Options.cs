/*
 * Holds the option tables and width limits that the variant builders and menus read, plus two
 * handlers that change the current project. Each handler records an undo step on ProjectController
 * before writing and requests a refresh afterwards, so the undo holds the state from before the
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using SFB;

public partial class TerrazzaController : MonoBehaviour
{
    /// <summary>
    /// Read by position: the Originale builder derives its width caps from entry 0 (14000) and the
    /// Sempra builder from entry 1 (7000).
    /// </summary>
    private readonly int[] maxOverallWidths = { 14000, 7000, 7000, 6000, 14000 };
    public readonly string[] categoryNames = { "Terrazza Originale", "Terrazza Sempra", "Terrazza Pure" };
    /// <summary>
    /// Each option table has one row per language, and every row lists the same choices in the same
    /// order, so an index chosen in one row names the same choice in all the others.
    /// </summary>
    public readonly string[][] postDesignOptions =
       {
        new string[] { "square", "round" },
        new string[] { "eckig", "rund" },
        new string[] { "carré", "rond" },
        new string[] { "hoekig", "rond" }
        };
    public readonly string[][] vertitexTypeOptions =
    {
        new string[] { "Zip", "Rail", "Rope" },
        new string[] { "Zip", "Schiene", "Seil" },
        new string[] { "Zip", "Rail", "Câble" },
        new string[] { "Zip", "Rail", "Kabel"}
    };
    public readonly string[][] vertitexFormOptions =
    {
        new string[] { "square", "round" },
        new string[] { "eckig", "rund" },
        new string[] { "carré", "rond" },
        new string[] { "hoekig", "rond" }
    };

    public readonly string[][] pillarLEDOptions =
    {
        new string[] { "None", "400 mm below", "1,600 mm at top" },
        new string[] { "Keine", "400 mm unten", "1600 mm oben" },
        new string[] { "Aucun", "400 mm en bas", "1600 mm en haut" },
        new string[] { "Geen", "400 mm onder", "1600 mm boven" }
    };

    public readonly string[][] tempuraTypes =
    {
        new string[] { "None", "Tempura", "Tempura Quadra" },
        new string[] { "Keine", "Tempura", "Tempura Quadra" },
        new string[] { "Aucun", "Tempura", "Tempura Quadra" },
        new string[] { "Geen", "Tempura", "Tempura Quadra" }
    };
    public readonly int[] frontGutterOffsets = { 175, 232, 0, 0, 190 };

    /// <summary>
    /// A null or empty value returns at once, with no undo step and no refresh. Otherwise the
    /// extend vector is replaced by what SetDefaultInVector returns for the value, 0 and
    /// roofExtendClamped.
    /// </summary>
    public void RoofExtend(string value)
    {
        if(!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();

            ProjectController.Instance.actualProject.terrazza.shadowing.roof.extend.vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.shadowing.roof.extend.vector, value, 0, ProjectController.Instance.roofExtendClamped);

            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    /// <summary>
    /// There is no guard, so each call records an undo step even when isOn already matches the
    /// selection.
    /// </summary>
    public void ShowHousing(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.housing.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }
}
