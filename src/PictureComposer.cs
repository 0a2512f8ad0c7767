/*
 * Lets the user pick a photo, either a bundled example or one of their own, and shows it behind
 * the 3D view so the camera can be posed to match it. Each user photo's pose and field of view are
 * stored in the active project. OpenUI resets the sliders and presets through Init, then BuildUI
 * spawns one thumbnail per stored composition and fills each one asynchronously from its base64
 * JPG file in persistentDataPath. AddNew imports an image, appends a composition with a fresh GUID
 * file name and writes the image to disk. actualUserImage is the shared index into both
 * myHome.comps and userConfigButtons, and -1 means an example or nothing is selected, so edits are
 * not stored.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class PictureComposer : MonoBehaviour {
	private readonly float actualBrushsize = 0.5f;

	[Header("Inspector")]
	public GameObject Info;
	public GameObject Menu;
	public RectTransform Container;
	public Image HelpImage;
	public Sprite[] HelpSprites;
	public PictureButton[] PictureButtons;
	public Sprite[] Icons;
	public Slider Brush;
	public Slider FOV;

	[Header("UI")]
	public GameObject PictureUI;
	public ScrollRect ThumbsScroller;
	public RectTransform UserContent;
	public PictureConfigButton UserPrefab;
	public RectTransform MainContent;
	public PictureConfigButton[] ExampleButtons;
	public Texture2D[] Examples;

	[Space(20)]
	public GameObject PhotoView;
	public RawImage MainPhoto;
	public AspectRatioFitter MainPhotoFitter;

	[Space(20)]
	public Camera Eye;
	public Camera PictureEye;
	public Transform PictureHead;
	public PictureCam PictureCamScript;
	public GameObject[] MyHomeObjects;

	/// <summary>
	/// Thumbnail buttons kept in the same order as myHome.comps, so a button's list index is also
	/// its composition index.
	/// </summary>
	private List<PictureConfigButton> userConfigButtons;

	/// <summary>
	/// Extension of the text files that hold each user image as base64 JPG; each file is named by
	/// its composition's GUID.
	/// </summary>
	private readonly string fileExtension = ".uimg";
	/// <summary>
	/// Keys handed to PictureButtons by position, so PictureButtons may hold at most five entries;
	/// the same tool index also selects the HelpSprites entry in Switch.
	/// </summary>
	private readonly string[] modifyKeys = { "moveUpSide", "moveDepth", "rotateXZ", "rotateY", "maskMode" };
	/// <summary>
	/// Keys for ExampleButtons by position; Examples and sampleCompositions are indexed the same
	/// way.
	/// </summary>
	private readonly string[] exampleKeys = { "Default01", "Default02", "Default03" };

	private const int maxSize = 2048;

	/// <summary>
	/// Preset camera composition for each example image, filled by Init and read by SelectExample
	/// with the example's index.
	/// </summary>
	private PictureComp[] sampleCompositions;
	private int actualUserImage;
	/// <summary>
	/// Container height is minY while the picture list is shown and maxY while a photo is open in
	/// Show.
	/// </summary>
	private const float minY = 440;
	private const float maxY = 1402;

	public static PictureComposer Instance;

	/// <summary>
	/// Keeps one instance: a second copy destroys its own GameObject and leaves Instance pointing
	/// at the first.
	/// </summary>
	private void Awake() {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}

	/// <summary>
	/// Clears the static so that a later Awake does not find a destroyed instance and destroy
	/// itself.
	/// </summary>
	private void OnApplicationQuit() {
		Instance = null;
	}

	private void Start() {
		PictureEye.enabled = false;

		// Icons and modifyKeys are read with the same index, so both must be at least as long as
		// PictureButtons; index is copied per iteration so each listener keeps its own value
		// instead of the loop's final i.
		for (int i = 0; i < PictureButtons.Length; i++) {
			PictureButtons[i].Set(Icons[i], modifyKeys[i]);
			int index = i;
			PictureButtons[i].MainButton.onClick.AddListener(() => { Switch(index); } );
		}

		// Examples and exampleKeys must be at least as long as ExampleButtons, and
		// sampleCompositions holds three entries for SelectExample.
		for (int i = 0; i < ExampleButtons.Length; i++) {
			ExampleButtons[i].Set(Examples[i], exampleKeys[i]);
			int index = i;
			ExampleButtons[i].MainButton.onClick.AddListener(() => { SelectExample(index); });
		}
	}

	/// <summary>
	/// Returns the panel to its list state. The camera field of view is set directly as well as
	/// through the slider, so both start at 60.
	/// </summary>
	public void Init() {
		Container.sizeDelta = new Vector2(Container.sizeDelta.x, minY);
		Info.SetActive(true);
		Menu.SetActive(false);

		actualUserImage = -1;

		Brush.minValue = 0;
		Brush.maxValue = 1;
		Brush.value = actualBrushsize;

		FOV.minValue = 20;
		FOV.maxValue = 120;
		FOV.value = 60;
		PictureEye.fieldOfView = 60;

		// Fixed camera poses for the three example images, stored as integer vectors in the same
		// form as user compositions.
		sampleCompositions = new PictureComp[3];
		sampleCompositions[0] = new PictureComp { pos = new Vector3Int(3125, 187, 275), rot = new Vector3Int(472, 41131, -729), fov = 60 };
		sampleCompositions[1] = new PictureComp { pos = new Vector3Int(2350, 1787, 812), rot = new Vector3Int(182, -23639, -10681), fov = 69 };
		sampleCompositions[2] = new PictureComp { pos = new Vector3Int(1825, 937, 400), rot = new Vector3Int(1066, -21581, -7384), fov = 60 };
	}

	/// <summary>
	/// The thumbnail is created and registered before the file is read, so buttons keep comps order
	/// even if the loads finish in a different order. The index is the list position at creation
	/// time; BuildUI recreates every button after a deletion, which keeps these captured indices in
	/// line.
	/// </summary>
	private IEnumerator LoadUserImage(string fileName, string label) {
		string readPath = Path.Combine(Application.persistentDataPath, fileName + fileExtension);
		PictureConfigButton button = Instantiate(UserPrefab, UserContent);
		userConfigButtons.Add(button);
		int index = userConfigButtons.IndexOf(button);
		button.MainButton.onClick.AddListener(() => { SelectUserThumb(index); });

		// The file holds base64 text, so the bytes are read as UTF-8 and then decoded from base64
		// back to JPG data. On null the button gets no texture, and Select then ignores it.
		yield return AsyncLoader.GetBytesAsync(readPath, "GET", (returnData) => {
			if (returnData != null) {
				string base64String = Encoding.UTF8.GetString(returnData, 0, returnData.Length);
				button.Set(StringToTexture(base64String), null, label);
			}
		});
	}

	public void Close() {
		// Stops pending thumbnail loads and desktop imports, then restores the list state, the
		// main camera and the home objects that Show hid.
		StopAllCoroutines();
		PictureUI.SetActive(false);
		PhotoView.SetActive(false);
		Info.SetActive(true);
		Menu.SetActive(false);
		actualUserImage = -1;
		Container.sizeDelta = new Vector2(Container.sizeDelta.x, minY);

		Eye.enabled = true;
		PictureEye.enabled = false;
		PictureCamScript.Stop();
		for (int i = 0; i < MyHomeObjects.Length; i++) {
			MyHomeObjects[i].SetActive(true);
		}
	}

	public void OpenUI() {
		ProjectController.Instance.SwitchDimensions(false);
		PictureUI.SetActive(true);
		Init();
		BuildUI();
	}

	/// <summary>
	/// Mobile platforms use the NativeGallery picker with a callback; other platforms use a
	/// standalone file dialog, limited to jpg and png, that returns the chosen paths directly.
	/// </summary>
	public void AddNew() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			// Mobile handling
			NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) => {
				Debug.Log("Image path: " + path);
				if (path != null) {
					// maxSize (2048) is passed as the size limit for the loaded texture; a null
					// texture aborts without adding a composition.
					Texture2D newTex = NativeGallery.LoadImageAtPath(path, maxSize, false, false, false);
					if (newTex == null) {
						Debug.Log("Couldn't load texture from " + path);
						return;
					}

					ShowNewUserImage(newTex);
				} else {
					Debug.Log("Image path: Error");
					return;
				}
			}, "Select an image", "image/*");

			Debug.Log("Permission result: " + permission);

			// Handle permission result if permission was denied
			if (permission == NativeGallery.Permission.Denied || permission == NativeGallery.Permission.ShouldAsk) {
				NativeGallery.OpenSettings();
			}
		} else {
			// Desktop handling
			var filters = new[] {
				new SFB.ExtensionFilter("Image Files", "jpg", "png"),
			};
			string[] path = SFB.StandaloneFileBrowser.OpenFilePanel("Title", "", filters, false);

			if (path.Length != 0) {
				if (!string.IsNullOrEmpty(path[0])) {
					// The local path becomes a file URI so UnityWebRequest can read it. The
					// coroutine is started by name, so the method name LoadOnDesktop must keep
					// matching this string.
					string url = new Uri(path[0]).AbsoluteUri;
					StartCoroutine("LoadOnDesktop", url);
				}
			}
		}
	}

	/// <summary>
	/// Reads the file through UnityWebRequestTexture. On failure only the error is logged and no
	/// composition is added; the request is disposed on both paths.
	/// </summary>
	private IEnumerator LoadOnDesktop(string url) {
		UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
		yield return request.SendWebRequest();

		if (request.result != UnityWebRequest.Result.Success) {
			Debug.Log(request.error);
		} else {
			ShowNewUserImage(((DownloadHandlerTexture)request.downloadHandler).texture);
		}
		request.Dispose();
	}

	/// <summary>
	/// Examples are not stored in the project, so actualUserImage becomes -1 and later pose and FOV
	/// edits are not saved.
	/// </summary>
	public void SelectExample(int index) {
		actualUserImage = -1;
		ShowMainPhoto(Examples[index], sampleCompositions[index]);
	}

	/// <summary>
	/// actualUserImage is set to the current length before AddComposition appends, which is the
	/// index the new entry will get: with two comps it becomes 2 and the array grows to three. Null
	/// comps counts as empty. The new image is saved at once and opened with a 60° field of view.
	/// </summary>
	private void ShowNewUserImage(Texture2D texture) {
		PictureComp pictureComp = new PictureComp() { file = Guid.NewGuid().ToString(), fov = 60 };
		if (ProjectController.Instance.actualProject.myHome.comps != null) {
			actualUserImage = ProjectController.Instance.actualProject.myHome.comps.Length;
		} else {
			actualUserImage = 0;
		}
		AddComposition(pictureComp, texture);
		ShowMainPhoto(texture, pictureComp);
	}

	/// <summary>
	/// Only marks and highlights the chosen thumbnail; Select opens it.
	/// </summary>
	public void SelectUserThumb(int index) {
		actualUserImage = index;
		for (int i = 0; i < userConfigButtons.Count; i++) {
			userConfigButtons[i].SelectMe(i == index);
		}
	}

	public void Select() {
		// Opens nothing until a thumbnail is chosen and its texture has finished loading.
		if (actualUserImage >= 0 && userConfigButtons[actualUserImage].Icon.texture != null) {
			ShowMainPhoto(userConfigButtons[actualUserImage].Icon.texture, ProjectController.Instance.actualProject.myHome.comps[actualUserImage]);
		}
	}

	private void ShowMainPhoto(Texture texture, PictureComp pictureComp) {
		MainPhoto.texture = texture;
		// Fits the frame to the image; for example, a 1920×1080 texture gives an aspect ratio of
		// about 1.78.
		MainPhotoFitter.aspectRatio = (float)texture.width / texture.height;
		Show(pictureComp);
	}

	/// <summary>
	/// Hides the home objects and the list UI, switches to PictureEye and enlarges Container to
	/// maxY. Switch(0) selects the first tool before the camera is reset and placed from the
	/// composition. The slider takes the stored FOV, and SetAndStart(0) runs again after
	/// InitTransform. Sun direction and intensity are set to fixed values.
	/// </summary>
	private void Show(PictureComp pictureComp) {
		Eye.enabled = false;
		PictureEye.enabled = true;
		for (int i = 0; i < MyHomeObjects.Length; i++) {
			MyHomeObjects[i].SetActive(false);
		}
		PictureUI.SetActive(false);
		Info.SetActive(false);
		Menu.SetActive(true);
		PhotoView.SetActive(true);
		Container.sizeDelta = new Vector2(Container.sizeDelta.x, maxY);
		Switch(0);
		PictureCamScript.Reset();
		PictureEye.fieldOfView = pictureComp.fov;
		PictureCamScript.InitTransform(pictureComp);
		FOV.value = pictureComp.fov;
		PictureCamScript.SetAndStart(0);
		MyHomeController.Instance.SunDirection(0);
		MyHomeController.Instance.SunIntensity(1);
	}

	/// <summary>
	/// Deletes the selected composition's image file and drops its entry, which shifts every later
	/// entry down by one. BuildUI then recreates all thumbnails so the button indices match the new
	/// array. actualUserImage must point at a user composition.
	/// </summary>
	public void Delete() {
		string file = Path.Combine(Application.persistentDataPath, ProjectController.Instance.actualProject.myHome.comps[actualUserImage].file + fileExtension);
		if (File.Exists(file)) {
			File.Delete(file);
		}
		
		List<PictureComp> newPictureComp = new List<PictureComp>();
		for (int i = 0; i < ProjectController.Instance.actualProject.myHome.comps.Length; i++) {
			if (i != actualUserImage) {
				newPictureComp.Add(ProjectController.Instance.actualProject.myHome.comps[i]);
			}
		}
		ProjectController.Instance.actualProject.myHome.comps = newPictureComp.ToArray();

		actualUserImage = -1;
		BuildUI();
	}

	/// <summary>
	/// Removes the image files of the given compositions and skips files that are already gone; the
	/// array itself is not changed.
	/// </summary>
	public void DeleteProjectFiles(PictureComp[] pictureComps) {
		for (int i = 0; i < pictureComps.Length; i++) {
			string file = Path.Combine(Application.persistentDataPath, pictureComps[i].file + fileExtension);
			if (File.Exists(file)) {
				File.Delete(file);
			}
		}
	}

	/// <summary>
	/// Stores the pose only for a selected user image in a loaded project; for examples (-1)
	/// nothing is kept.
	/// </summary>
	public void SaveActualValues(Vector3Int pos, Vector3Int rot) {
		if (actualUserImage >= 0 && ProjectController.Instance.actualProject != null) {
			ProjectController.Instance.actualProject.myHome.comps[actualUserImage].pos = pos;
			ProjectController.Instance.actualProject.myHome.comps[actualUserImage].rot = rot;
		}
	}

	/// <summary>
	/// Arrays cannot grow, so this builds a copy one element longer, puts the new composition last
	/// and replaces myHome.comps. It then writes the image as base64 JPG at quality 100 to its
	/// GUID-named file.
	/// </summary>
	private void AddComposition(PictureComp pictureComp, Texture2D texture) {
		PictureComp[] newComps;
		if (ProjectController.Instance.actualProject.myHome.comps != null) {
			newComps = new PictureComp[ProjectController.Instance.actualProject.myHome.comps.Length + 1];
			for (int i = 0; i < ProjectController.Instance.actualProject.myHome.comps.Length; i++) {
				newComps[i] = ProjectController.Instance.actualProject.myHome.comps[i];
			}
		} else {
			newComps = new PictureComp[1];
		}
		newComps[newComps.Length - 1] = pictureComp;
		ProjectController.Instance.actualProject.myHome.comps = newComps;

		File.WriteAllText(Path.Combine(Application.persistentDataPath, pictureComp.file + fileExtension), TextureToString(texture));
	}

	/// <summary>
	/// Destroys every old thumbnail, then starts one LoadUserImage coroutine per composition. With
	/// null comps the list stays cleared or null.
	/// </summary>
	private void BuildUI() {
		if (userConfigButtons != null) {
			for (int i = 0; i < userConfigButtons.Count; i++) {
				Destroy(userConfigButtons[i].gameObject);
			}
			userConfigButtons.Clear();
		}

		int imageNumber = 0;
		if (ProjectController.Instance.actualProject.myHome.comps != null) {
			imageNumber = ProjectController.Instance.actualProject.myHome.comps.Length;
			userConfigButtons = new List<PictureConfigButton>();
			for (int i = 0; i < imageNumber; i++) {
				string finalName = "";
				// When the lowercased project name equals autosaveFileName, or the name is empty,
				// labels are plain numbers such as "2"; otherwise they read "name 2".
				if (ProjectController.Instance.actualProject.name?.ToLower() == ProjectController.Instance.autosaveFileName || string.IsNullOrEmpty(ProjectController.Instance.actualProject.name)) {
					finalName = (i + 1).ToString();
				} else {
					finalName = ProjectController.Instance.actualProject.name + " " + (i + 1).ToString();
				}
				StartCoroutine(LoadUserImage(ProjectController.Instance.actualProject.myHome.comps[i].file, finalName));
			}
		}

		// Height grows by 180 for every two slots, counting one slot more than there are images: 3
		// images give Ceil(2)·180 = 360 and 4 give Ceil(2.5)·180 = 540. MainContent adds 590, and
		// the scroller is moved to the top.
		float newY = Mathf.Ceil((imageNumber + 1) * 0.5f) * 180;
		UserContent.sizeDelta = new Vector2(UserContent.sizeDelta.x, newY);
		MainContent.sizeDelta = new Vector2(MainContent.sizeDelta.x, newY + 590);
		ThumbsScroller.normalizedPosition = new Vector2(ThumbsScroller.normalizedPosition.x, 1);
	}

	/// <summary>
	/// Shows the help sprite for the tool index, highlights only that tool's button and passes the
	/// same index to PictureCamScript.
	/// </summary>
	public void Switch(int index) {
		HelpImage.sprite = HelpSprites[index];
		for (int i = 0; i < PictureButtons.Length; i++) {
			PictureButtons[i].Switch(i == index);
		}
		PictureCamScript.SetAndStart(index);
	}

	public void BrushSize(float size) {
	}

	/// <summary>
	/// Applies the slider value to the camera. The value is also stored, truncated to int (69.8
	/// becomes 69), but only for a selected user image.
	/// </summary>
	public void Distort(float value) {
		PictureEye.fieldOfView = value;
		if (ProjectController.Instance.actualProject.myHome.comps != null && actualUserImage >= 0) {
			ProjectController.Instance.actualProject.myHome.comps[actualUserImage].fov = (int)value;
		}
	}

	/// <summary>
	/// Starts from a 1×1 texture, which LoadImage resizes to the decoded image; an empty string
	/// returns the 1×1 texture unchanged.
	/// </summary>
	private Texture2D StringToTexture(string imageString) {
		Texture2D returnTexture = new Texture2D(1, 1);

		if (!string.IsNullOrEmpty(imageString)) {
			returnTexture.LoadImage(Convert.FromBase64String(imageString));
			returnTexture.Apply();
		}
		return returnTexture;
	}

	/// <summary>
	/// Encodes the image as JPG at quality 100, then as base64, so it can be written as text.
	/// </summary>
	private string TextureToString(Texture2D texture) {
		return Convert.ToBase64String(texture.EncodeToJPG(100));
	}

	/// <summary>
	/// Stores the image as base64 JPG in PlayerPrefs under a new GUID and returns that key;
	/// PrefabToTexture reads it back the same way StringToTexture decodes a file.
	/// </summary>
	private string TextureToPrefab(Texture2D texture) {
		string prefKey = Guid.NewGuid().ToString();
		PlayerPrefs.SetString(prefKey, Convert.ToBase64String(texture.EncodeToJPG(100)));
		PlayerPrefs.Save();
		return prefKey;
	}

	private Texture2D PrefabToTexture(string prefKey) {
		string imageString = PlayerPrefs.GetString(prefKey);
		Debug.Log(prefKey + "    -  " + imageString.Length);
		Texture2D returnTexture = new Texture2D(1, 1);

		if (!string.IsNullOrEmpty(imageString)) {
			returnTexture.LoadImage(Convert.FromBase64String(imageString));
			returnTexture.Apply();
		}
		return returnTexture;
	}
}
