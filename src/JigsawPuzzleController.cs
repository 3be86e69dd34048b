using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// Assigned this to the GalleryUI_Canvas

public class JigsawPuzzleController : CalletorSingleton<JigsawPuzzleController>
{
    // The list of programmer/game designer controllable variables

    // The distance from the bottom of the play area that the pieces are randomly placed at the start of the game
    [SerializeField]
    private float VerticalPieceSpawnAreaRatioStart;
    // The distance from the bottom of the play area that the pieces are randomly placed at the start of the game
    [SerializeField]
    private float VerticalPieceSpawnAreaRatioEnd;
    // The distance from the side of the play area that the pieces are randomly placed at the start of the game
    [SerializeField]
    private float HorizontalPieceSpawnAreaRatioStart;
    // The distance from the side of the play area that the pieces are randomly placed at the start of the game
    [SerializeField]
    private float HorizontalPieceSpawnAreaRatioEnd;

    // The play area where the unsorted pieces are
    [SerializeField]
    private Transform ActivePiecesRoot;

    // The play area where the piece slots are
    [SerializeField]
    private Transform CompletedPiecesRoot;

    // Back button object
    [SerializeField]
    private Button _BackButton;

    // True if you would like all pieces to be reordered to their original places when every piece is complete (false by default)
    public bool mResetOrderEveryComplete = false;

    // Events for the audio to play at the start of game, on level complete and on failing the level
    public UnityEngine.Events.UnityEvent OnStartMiniGame;
    public UnityEngine.Events.UnityEvent OnFailMiniGame;
    public UnityEngine.Events.UnityEvent OnCompleteMiniGame;

    // Counts how many pieces have been placed correctly (+1 this when a piece is correctly placed)
    private int mPieceCounter = 0;

    private Canvas mCanvas;

    [SerializeField]
    private float mDistance = 90f;

    // The side of the screen a piece is spawned near
    private enum PieceLocation{Left, Right, Bottom}

    // The instantiated puzzle containing all the pieces
    private GameObject mActivePuzzle;

    // The list of all the puzzle piece transforms
    private List<Transform> mPuzzlePieces = new List<Transform>();

    // A list of all puzzle piece images on the puzzle prefabs
    private List<Image> mPuzzlePieceImages = new List<Image>();

    // A list of all the puzzle prefabs
    [SerializeField]
    private List<GameObject> mAllPuzzles = new List<GameObject>();

    // The length of time it take for the completed puzzle image to fade in after all the puzzle pieces are placed
    [SerializeField]
    private float _CompletedImageFadeTime = 1;

    // The alpha for the puzzle pieces when they're deactivated (i.e. placed correctly)
    public float AlphaWhenDeactivated = 0.8f;

    // The alpha for the puzzle pieces when a different puzzle piece is being dragged by the player (used to highlight geometries)
    public float AlphaWhenOtherPieceBeingDragged = 0.4f;

    // The time it takes for the image to fade between the two respective alphas, above
    public float FadeAnimTime = 0.4f;

    // Container to store how long the puzzle has taken the answer in
    private float mTimeToComplete = 0;

    // true if the round is being timed (stop this when they complete or fail)
    private bool mIsPlaying = false;

    // Store prefab to reset the puzzle
    private GameObject mJigsawPrefab;

    // Store background texture to reset the puzzle
    private Texture mBackgroundTexture;

    // Are we running the countdown at the start for the game
    [SerializeField]
    private bool UseCountdown = true;


    protected override void Awake()
    {
        base.Awake();

        mCanvas = GetComponent<Canvas>();
        mCanvas.renderMode = RenderMode.ScreenSpaceCamera;
    }

	// Update is called once per frame
	void Update ()
    {	
        if (mIsPlaying == true)
        {
            mTimeToComplete += Time.deltaTime;
        }
	}

    public void GoBack()
    {
        // This has been included to resolve a bug where the complete pop-up was staying on the screen after going back
        CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>().GameCompletePopup.Hide();

        // First destroy all the pieces that are there and reset the variables
        foreach (Transform piece in ActivePiecesRoot)
        {
            Object.Destroy(piece.gameObject);
        }

        foreach (Transform completed in CompletedPiecesRoot)
        {
            Object.Destroy(completed.gameObject);
        }

        mPuzzlePieces = new List<Transform>();
        StopAllCoroutines();
        mIsPlaying = false;

        CalletorSingleton<JigsawUIManager>.Get.LoadGallery();
        CalletorSingleton<JigsawUIManager>.Get.UnloadPuzzle();
    }

    public void SetUpPuzzle(GameObject jigsawPrefab, Texture backgroundTexture)
    {
        mJigsawPrefab = jigsawPrefab;
        mBackgroundTexture = backgroundTexture;

        mActivePuzzle = Instantiate(jigsawPrefab, ActivePiecesRoot);
        mActivePuzzle.GetComponent<RawImage>().enabled = false; // Disable the image so you can only see the pieces
        var completedImage = Instantiate(jigsawPrefab, CompletedPiecesRoot); // Instantiate and extra prefab for the backing

        // Remove all extra pieces from the backing
        foreach (Transform t in CompletedPiecesRoot.GetChild(0))
        {
            Object.Destroy(t.gameObject);
        }

        Initialise(backgroundTexture, completedImage);
    }

    public void RandomPuzzle()
    {
        mActivePuzzle = mAllPuzzles[Random.Range(0, mAllPuzzles.Count)];
    }

    private void Initialise(Texture backgroundTexture, GameObject completedImage)
    {
        mCanvas.renderMode = RenderMode.ScreenSpaceOverlay;

        if (backgroundTexture != null)
        {
            RawImage rawImage = completedImage.GetComponent<RawImage>();
            rawImage.texture = backgroundTexture;
        }

        mPuzzlePieces.Clear();
        mPuzzlePieceImages.Clear();

        foreach (Transform t in mActivePuzzle.transform)
        {
            mPuzzlePieces.Add(t);
        }

        foreach (Transform t in mPuzzlePieces)
        {
            Image image = t.GetComponent<Image>();
            mPuzzlePieceImages.Add(image);
            image.enabled = false;

            if (backgroundTexture != null)
            {
                image.material.SetTexture("_BackgroundTex", backgroundTexture);
            }
        }

        mActivePuzzle.SetActive(true);

        if (UseCountdown == true)
        {
            StartMiniGameAfterCountdown();
        }
        else
        {
            StartMiniGame();
        }
    }

    private void StartMiniGame()
    {
        StartPuzzle();
        mTimeToComplete = 0;
        mIsPlaying = true;
    }

    private void StartMiniGameAfterCountdown()
    {
        StartCoroutine(WaitForCountdown());
    }

    IEnumerator WaitForCountdown()
    {
        float timer = 0;

        while (timer < 3)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        StartMiniGame();
    }

    // This initialises the puzzle, running the random shuffle for the pieces
    private void StartPuzzle()
    {
        mPieceCounter = 0;

        foreach (Transform piece in mPuzzlePieces)
        {
            GameObject pieceLocation = new GameObject();
            pieceLocation.transform.position = piece.position;
            pieceLocation.transform.SetParent(ActivePiecesRoot);
            pieceLocation.name = "Piece_Location";

            PuzzlePiece puzzlePiece = piece.GetComponent<PuzzlePiece>();
            puzzlePiece.InitialisePiece();
            puzzlePiece.SlotLocation = pieceLocation.transform;
            puzzlePiece.Distance = mDistance;
            puzzlePiece.SiblingIndex = pieceLocation.transform.GetSiblingIndex();

            // Enable the image so the puzzle piece is visible
            Image image = piece.GetComponent<Image>();
            image.enabled = true;
        }

        RandomlyShufflePieces();

        // Let the audio system know a level has restarted
        OnStartMiniGame.Invoke();
    }

    // Set up each piece in their spot around the play area near one of three sides of the screen
    private void RandomlyShufflePieces()
    {
        int currentLoc = Random.Range(0, 3);

        foreach (Transform piece in mPuzzlePieces)
        {
            float xPos;
            float yPos;

            switch ((PieceLocation)currentLoc)
            {
                case PieceLocation.Left:
                    xPos = Random.Range(Screen.width * HorizontalPieceSpawnAreaRatioStart, Screen.width * HorizontalPieceSpawnAreaRatioEnd);
                    yPos = Random.Range(Screen.height * VerticalPieceSpawnAreaRatioEnd, Screen.height - (Screen.height * VerticalPieceSpawnAreaRatioEnd));
                    break;
                case PieceLocation.Right:
                    xPos = Random.Range(Screen.width * HorizontalPieceSpawnAreaRatioStart, Screen.width * HorizontalPieceSpawnAreaRatioEnd);
                    yPos = Random.Range(Screen.height * VerticalPieceSpawnAreaRatioEnd, Screen.height - (Screen.height * VerticalPieceSpawnAreaRatioEnd));
                    xPos = Screen.width - xPos;
                    yPos = Screen.height - yPos;
                    break;
                case PieceLocation.Bottom:
                default:
                    xPos = Random.Range(Screen.width * HorizontalPieceSpawnAreaRatioStart, Screen.width - (Screen.width * HorizontalPieceSpawnAreaRatioStart));
                    yPos = Random.Range(Screen.height * VerticalPieceSpawnAreaRatioStart, Screen.height * VerticalPieceSpawnAreaRatioEnd);
                    break;
            }

            currentLoc = ++currentLoc % 3;

            piece.position = new Vector3(xPos, yPos, 0);
        }
    }

    public void PieceInPlace(GameObject piece)
    {
        mPieceCounter++;
        piece.transform.SetParent(CompletedPiecesRoot);

        if (mResetOrderEveryComplete == true)
        {
            foreach (Transform t in mPuzzlePieces)
            {
                t.SetSiblingIndex(t.GetComponent<PuzzlePiece>().SiblingIndex);
            }
        }

        if (mPieceCounter == mPuzzlePieces.Count)
        {
            PuzzleComplete();
        }
    }

    private void PuzzleComplete()
    {
        if (mResetOrderEveryComplete == false)
        {
            foreach (Transform t in mPuzzlePieces)
            {
                t.SetSiblingIndex(t.GetComponent<PuzzlePiece>().SiblingIndex);
            }
        }

        StartCoroutine(FadeInCompletedImage());
        mCanvas.renderMode = RenderMode.ScreenSpaceCamera; // Reset back to screen space for UI interactability

        OnCompleteMiniGame.Invoke();
    }

  
    // Fade in the completed version of the picture and display the win screen
    private IEnumerator FadeInCompletedImage()
    {
        // Stop the puzzle from being timed
        mIsPlaying = false;

        // Process the analytic
        AnalyticsEvents();

        float Timer = 0;
        RawImage background = CompletedPiecesRoot.GetChild(0).GetComponent<RawImage>();
        var StartAlpha = mPuzzlePieceImages[0].color.a;

        while (Timer < _CompletedImageFadeTime)
        {
            foreach (Image image in mPuzzlePieceImages)
            {
                float alpha = StartAlpha + ((1 - StartAlpha) * (Timer / _CompletedImageFadeTime));
                image.SetAlpha(alpha);
            }

            Timer += Time.deltaTime;
            yield return null;
        }

        background.SetAlpha(mPuzzlePieceImages[0].color.a);

        foreach (Image image in mPuzzlePieceImages)
        {
            image.SetAlpha(0);
        }
        
        // The puzzle is not destroyed here because a play-again button resets it
        EndGame();
    }


    private void ResetPuzzle()
    {
        // First destroy all the pieces that are there and reset the variables
        foreach (Transform piece in ActivePiecesRoot)
        {
            Object.Destroy(piece.gameObject);
        }

        foreach (Transform completed in CompletedPiecesRoot)
        {
            Object.Destroy(completed.gameObject);
        }

        mPuzzlePieces = new List<Transform>();
        StopAllCoroutines();
        mIsPlaying = false;

        // Wait for destroys to process
        StartCoroutine(WaitToReload());
    }

    private IEnumerator WaitToReload()
    {
        yield return new WaitForEndOfFrame();

        SetUpPuzzle(mJigsawPrefab, mBackgroundTexture);
    }

    // Show the End Game pop-up with a play again option
    private void EndGame()
    {
        var pops = CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>();
        GameCompletePopup gameCompletePopup = pops.GameCompletePopup;
        gameCompletePopup.InitialisePlayAgainButton(ResetPuzzle);
        gameCompletePopup.Show();
    }

    // Sends the jigsaw completion and session time analytics
    private void AnalyticsEvents()
    {
        MinigamesEventsManager.JigsawSize size = MinigamesEventsManager.JigsawSize.FourPieces;

        if (mPuzzlePieceImages.Count == 4)
        { 
            size = MinigamesEventsManager.JigsawSize.FourPieces;
        }
        else if (mPuzzlePieceImages.Count == 6)
        {
            size = MinigamesEventsManager.JigsawSize.SixPieces;
        }
        else if (mPuzzlePieceImages.Count == 8)
        {
            size = MinigamesEventsManager.JigsawSize.EightPieces;
        }
        else if (mPuzzlePieceImages.Count == 20)
        {
            size = MinigamesEventsManager.JigsawSize.TwentyPieces;
        }

        CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.AnalyticsJigsawGamesStartedOrCompleted(size, 0, true, CalletorSingleton<RealmManager>.Get.CurrentRealm);
        CalletorSingleton<EventsManager>.Get.MinigamesEventsManager.AnalyticsJigsawSessionTime(size, mTimeToComplete, CalletorSingleton<RealmManager>.Get.CurrentRealm);
    }

    // Called when a piece starts or stops being dragged; fades the other unplaced pieces while one is held
    public void OnDragPiece(PuzzlePiece puzzlePiece, bool isDragging)
    {
        Image image = puzzlePiece.GetComponent<Image>();

        foreach (Image pieceImage in mPuzzlePieceImages)
        {
            if (pieceImage != image && pieceImage.GetComponent<PuzzlePiece>().Deactivated == false)
            {
                if (isDragging == true)
                {
                    StartCoroutine(FadePiece(pieceImage, pieceImage.color.a, AlphaWhenOtherPieceBeingDragged));
                        pieceImage.GetComponent<Shadow>().enabled = false;
                }
                else
                {
                    StartCoroutine(FadePiece(pieceImage, pieceImage.color.a, 1));
                    pieceImage.GetComponent<Shadow>().enabled = true;
                }
            }
        }
    }

    private IEnumerator FadePiece(Image puzzlePiece, float startAlpha, float endAlpha)
    {
        float timer = 0;

        while (timer < FadeAnimTime)
        {
            timer += Time.deltaTime;

            float alpha = Mathf.Lerp(startAlpha, endAlpha, timer / FadeAnimTime);
            puzzlePiece.SetAlpha(alpha);

            // Return control to Unity on this frame
            yield return null;
        }
    }
}
