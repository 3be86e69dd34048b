/*
 * Builds the jigsaw picture gallery for the current realm and starts a puzzle when a picture is
 * chosen. Start picks the realm and reads the picture list. For the Christmas event the list comes
 * from the daily reward tracker; otherwise it comes from the saved jigsaw data. It then creates
 * one button per picture, plus locked coming-soon buttons during the event. A clicked button calls
 * OnClickGalleryButton, which loads the puzzle view and the prefab for the selected difficulty,
 * counts and reports the start, then destroys the buttons and the gallery. Difficulty is stored on
 * JigsawUIManager, so a rebuilt gallery shows the last choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JigsawGameGalleryHandler : CalletorSingleton<JigsawGameGalleryHandler>
{
	/// <summary>
	/// Resources folder paths: button and puzzle prefabs load from cJigsawPath plus one of the
	/// names below.
	/// </summary>
	private const string cJigsawPath = "JigsawGalleryPrefabs/";
	private const string cButtonPath = "GalleryButton";
	private const string cEasyPrefabPath = "ExamplePuzzle4Pieces";
	private const string cMediumPrefabPath = "ExamplePuzzle6Pieces";
	private const string cHardPrefabPath = "ExamplePuzzle8Pieces";
	private const string cExperimentalPrefabPath = "ExamplePuzzle20Pieces";

	[SerializeField]
	private Transform _GalleryViewPortRoot;
	[SerializeField]
	private RealmID _DebugRealmID;
	[SerializeField]
	private Slider _Slider;
	[SerializeField]
	private Button _BackButton;

	/// <summary>
	/// Every button this handler created. CleanMemory destroys them all.
	/// </summary>
	private List<GameObject> mButtons;
	/// <summary>
	/// The prefab fields hold the loaded prefab only during OnClickGalleryButton. CleanMemory nulls
	/// them afterwards.
	/// </summary>
	private GameObject mEasyPrefab;
	private GameObject mMediumPrefab;
	private GameObject mHardPrefab;
	private GameObject mExperimentalPrefab;
	private RealmID mCurrentRealm;

	private void Start()
	{
		mButtons = new List<GameObject>();
		// Uses the debug realm when no RealmManager instance exists.
		mCurrentRealm = CalletorSingleton<RealmManager>.Get ? CalletorSingleton<RealmManager>.Get.CurrentRealm : _DebugRealmID;

		DictionarySerializable<RealmID, List<ActivityPicture>> puzzleData = new DictionarySerializable<RealmID, List<ActivityPicture>>();

		// Only the Christmas event realm reads its pictures from the daily reward tracker.
		if (mCurrentRealm != RealmID.ChristmasEvent)
			puzzleData = JigsawGameDataHandler.Load();
		else
			puzzleData = CalletorSingleton<DailyRewardManager>.Get.DailyRewardTracker.JigsawGameData;
	
		// Missing data or a missing realm key leaves the gallery empty and the slider untouched.
		if (puzzleData == null)
		{
			Debug.LogError("Jigsaw game data has not been set up..");
			return;
		}
		else if (!puzzleData.ContainsKey(mCurrentRealm))
		{
			Debug.LogError("Jigsaw game data doesnt contain key: " + mCurrentRealm);
			return;
		}

		// Slider positions map to Difficulty values by integer cast, both here and in
		// OnDifficultyChanged.
		_Slider.value = (int)CalletorSingleton<JigsawUIManager>.Get.SelectedDifficulty;

		var pictures = puzzleData[mCurrentRealm];

		SetUpGalleryPictures(pictures);
	}

	/// <summary>
	/// The slider's float is cut to an int and cast to Difficulty. For example, 2.0 becomes
	/// (Difficulty)2.
	/// </summary>
	public void OnDifficultyChanged(float value)
	{
		CalletorSingleton<JigsawUIManager>.Get.SelectedDifficulty = (Difficulty)(int)value;
		CalletorSingleton<AudioController>.Get.GetTitleSpecificAudioHandler<CyteraSpecificAudio>().PlayFX(GameSFX.SFX.CLICK);
	}

	public void OnClickGalleryButton(Texture mainTexture)
	{
		// The puzzle view is instantiated before the puzzle controller is given the prefab and
		// texture.
		CalletorSingleton<JigsawUIManager>.Get.LoadPuzzle();

		// The per-size start count, reported with the completed flag set to false.
		int jigsawStartedCount = 0;

		// Each case loads its prefab and sets up the puzzle. It then increments a per-size counter
		// kept on JigsawUIManager, so the count outlives this gallery, and reports it. An unlisted
		// difficulty only skips these steps; cleanup still runs.
		switch (CalletorSingleton<JigsawUIManager>.Get.SelectedDifficulty)
		{
			case Difficulty.Easy:
				mEasyPrefab = (GameObject)Resources.Load(cJigsawPath + cEasyPrefabPath);
				CalletorSingleton<JigsawPuzzleController>.Get.SetUpPuzzle(mEasyPrefab, mainTexture);
				CalletorSingleton<JigsawUIManager>.Get.FourPiecesStarted++;
				jigsawStartedCount = CalletorSingleton<JigsawUIManager>.Get.FourPiecesStarted;
				// Analytics is sent only when an EventsManager exists.
				if (CalletorSingleton<EventsManager>.Get)
				{
					CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.AnalyticsJigsawGamesStartedOrCompleted(MinigamesEventsManager.JigsawSize.FourPieces, jigsawStartedCount, false, CalletorSingleton<RealmManager>.Get.CurrentRealm);
				}
				break;
			case Difficulty.Medium:
				mMediumPrefab = (GameObject)Resources.Load(cJigsawPath + cMediumPrefabPath);
				CalletorSingleton<JigsawPuzzleController>.Get.SetUpPuzzle(mMediumPrefab, mainTexture);
				CalletorSingleton<JigsawUIManager>.Get.SixPiecesStarted++;
				jigsawStartedCount = CalletorSingleton<JigsawUIManager>.Get.SixPiecesStarted;
				if (CalletorSingleton<EventsManager>.Get)
				{
					CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.AnalyticsJigsawGamesStartedOrCompleted(MinigamesEventsManager.JigsawSize.SixPieces, jigsawStartedCount, false, CalletorSingleton<RealmManager>.Get.CurrentRealm);
				}
				break;
			case Difficulty.Hard:
				mHardPrefab = (GameObject)Resources.Load(cJigsawPath + cHardPrefabPath);
				CalletorSingleton<JigsawPuzzleController>.Get.SetUpPuzzle(mHardPrefab, mainTexture);
				CalletorSingleton<JigsawUIManager>.Get.EightPiecesStarted++;
				jigsawStartedCount = CalletorSingleton<JigsawUIManager>.Get.EightPiecesStarted;
				if (CalletorSingleton<EventsManager>.Get)
				{
					CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.AnalyticsJigsawGamesStartedOrCompleted(MinigamesEventsManager.JigsawSize.EightPieces, jigsawStartedCount, false, CalletorSingleton<RealmManager>.Get.CurrentRealm);
				}
				break;
			case Difficulty.Experimental:
				mExperimentalPrefab = (GameObject)Resources.Load(cJigsawPath + cExperimentalPrefabPath);
				CalletorSingleton<JigsawPuzzleController>.Get.SetUpPuzzle(mExperimentalPrefab, mainTexture);
				CalletorSingleton<JigsawUIManager>.Get.TwentyPiecesStarted++;
				jigsawStartedCount = CalletorSingleton<JigsawUIManager>.Get.TwentyPiecesStarted;
				if (CalletorSingleton<EventsManager>.Get)
				{
					CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.AnalyticsJigsawGamesStartedOrCompleted(MinigamesEventsManager.JigsawSize.TwentyPieces, jigsawStartedCount, false, CalletorSingleton<RealmManager>.Get.CurrentRealm);
				}
				break;
			default:
				break;
		}

		// Buttons are destroyed and the prefab references released before the gallery object
		// itself is unloaded.
		CleanMemory();

		CalletorSingleton<JigsawUIManager>.Get.UnloadGallery();
	}

	public void OnGoBack()
	{
		CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.ResetJigsawCompleted();
	}

	private void SetUpGalleryPictures(List<ActivityPicture> RealmPictures)
	{
		// Removes any children already under the viewport before building. Destroy takes effect at
		// the end of the frame.
		foreach (Transform child in _GalleryViewPortRoot)
			Destroy(child.gameObject);
			
		foreach (ActivityPicture jigsaw in RealmPictures)
		{
			GameObject referingPrefab = (GameObject)Resources.Load(cJigsawPath + cButtonPath);
			var child = Instantiate(referingPrefab, _GalleryViewPortRoot);
			mButtons.Add(child);

			var button = child.GetComponent<JigsawGameGalleryButton>();
			button.RealmId = mCurrentRealm;
			// The texture path is JigsawGameImages/ plus the picture's Path. If the resource is
			// not a Texture, `as` yields null.
			Texture tex = Resources.Load("JigsawGameImages/" + jigsaw.Path) as Texture;
			button.Path = jigsaw.Path;
			button.Picture.texture = tex;
			// Gives the button the back button so it can disable it when a picture is picked.
			button.BackButton = _BackButton;
			
		}

		// Coming-soon entries are appended after the real pictures, one per date string returned.
		if (mCurrentRealm == RealmID.ChristmasEvent)
		{
			List<string> comingSoonDates = CalletorSingleton<DailyRewardManager>.Get.CheckForComingSoonPictures(RewardType.Jigsaw);

			for (int i = 0; i < comingSoonDates.Count; i++)
			{
				GameObject referingPrefab = (GameObject)Resources.Load(cJigsawPath + cButtonPath);
				var child = Instantiate(referingPrefab, _GalleryViewPortRoot);
				mButtons.Add(child);

				var button = child.GetComponent<JigsawGameGalleryButton>();
				button.RealmId = mCurrentRealm;
				Texture tex = Resources.Load("JigsawGameImages/ChristmasEvent/ComingSoon") as Texture;
				// Empty path and a shared placeholder texture. SetUpComingSoonText then marks the
				// entry locked.
				button.Path = string.Empty;
				button.Picture.texture = tex;
				button.BackButton = _BackButton;
				button.SetUpComingSoonText(comingSoonDates[i]);
			}
		}		
	}

	/// <summary>
	/// Destroys every gallery button and drops the prefab references once a puzzle has started.
	/// </summary>
	private void CleanMemory()
	{
		foreach (GameObject button in mButtons)
		{
			Destroy(button);
		}

		mButtons.Clear();

		mEasyPrefab = null;
		mMediumPrefab = null;
		mHardPrefab = null;
		mExperimentalPrefab = null;
	}
}
