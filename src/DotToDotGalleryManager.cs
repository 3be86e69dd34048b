/*
 * Builds the gallery for one realm. It loads the saved picture lists, instantiates a button prefab
 * under _ButtonsRoot for each picture of _Realm, and gives each button its level path and sprite.
 * The created buttons are tracked so they are destroyed along with this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

//When unlocking a picture, just plug the global string directory file path into the gallery button and click it.
public class DotToDotGalleryManager : MonoBehaviour
{
    #region DataFields
    //Realm to display
    [SerializeField]
    private RealmID _Realm;
    //The root to all of the buttons.
    [SerializeField]
    private Transform _ButtonsRoot;
    //Prefab path.
    private const string cButtonPath = "DotToDot/GamePrefabs/GalleryButton";
    //All created buttons.
    private List<GameObject> mButtons;
    #endregion
    #region Methods
    // Use this for initialization
    void Start()
    {
        Initialise();
    }

    void OnDestroy()
    {
        CleanMemory();
    }

    //Load in the pictures.
    private void Initialise()
    {
        // Created before the early returns, so CleanMemory in OnDestroy always has a list to walk,
        // even when nothing was built.
        mButtons = new List<GameObject>();

        DictionarySerializable<RealmID, List<ActivityPicture>> playedGames = DotToDotGameDataHandler.Load();

        // Null when no saved data could be read; the gallery then stays empty.
        if (playedGames == null)
        {
            Debug.LogError("Dot to Dot game data has not been set up..");
            return;
        }

        if (!playedGames.ContainsKey(_Realm))
        {
            Debug.LogError("Dot to Dot game data doesnt contain key: " + _Realm);
            return;
        }

        List<ActivityPicture> pictures = playedGames[_Realm];
        SetUpGalleryPictures(pictures);
    }

    //Add the pictures that are unlocked to the content prefab for scrolling.
    private void SetUpGalleryPictures(List<ActivityPicture> RealmPictures)
    {
        //Go through each picture found within the realm.
        foreach (ActivityPicture activityPicture in RealmPictures)
        {
            //object to spawn.
            GameObject buttonPrefab = (GameObject)Resources.Load(cButtonPath);
            //instantiate button prefab into screen.
            GameObject buttonInstance = Instantiate(buttonPrefab, _ButtonsRoot);

            mButtons.Add(buttonInstance);

            //Set the picture path into the clicking script for loading data.
            DotToDotGalleryButton galleryButton = buttonInstance.GetComponent<DotToDotGalleryButton>();
            // The same path picks the level on click and the sprite below, e.g. the path Owl loads
            // DotToDot/GalleryImages/Owl.
            galleryButton.Path = activityPicture.Path;

            //load the sprite from resources and set it to the button.
            Sprite galleryPicture = Resources.Load<Sprite>("DotToDot/GalleryImages/" + activityPicture.Path);
            galleryButton.Picture.sprite = galleryPicture;
        }
    }

    private void CleanMemory()
    {
        foreach (GameObject button in mButtons)
        {
            Destroy(button);
        }
        // Destroy takes effect at the end of the frame, but the list is cleared at once.
        mButtons.Clear();
    }

    #endregion
}
