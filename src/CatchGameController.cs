/*
 * Runs one timed round of the catch game: it counts down Data.GameTime, shows score, best score
 * and time, and counts the catches the player reports. Other catch scripts reach it through the
 * static Get. When time runs out it sets GameOver, which halts spawning, keeps the higher of score
 * and best score, and reloads the scene three seconds later: with the game's scene manager running,
 * only its own scene, additively, so the other scenes stay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CatchGameController : MonoBehaviour
{
    #region Members
    public static CatchGameController Get;

    [SerializeField]
    private Text _Score, _HighScore, _Timer;

    [SerializeField]
    private RectTransform _PlayArea;

    [HideInInspector]
    public bool GameOver = false;

    public CatchGameData Data;

    int mScore;
    float mTimeRemaining;
    #endregion
    #region Methods
    void Awake()
    {
        if (!Get)
        {
            Get = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// GetWorldCorners fills the corners clockwise from bottom-left, so index 0 gives the left edge
    /// and index 2 the right edge in world space.
    /// </summary>
    internal void SetBounds(out float minXPosition, out float maxXPosition)
    {
        Vector3[] corners = new Vector3[4];
        _PlayArea.GetWorldCorners(corners);
        minXPosition = corners[0].x;
        maxXPosition = corners[2].x;
    }

    void Start()
    {
        Initialise();
    }
    void Update()
    {
        _HighScore.text     = ScoreHolder.HighScore.ToString();
        mTimeRemaining     -= Time.deltaTime;
        if (mTimeRemaining <= 0.0f)
        {
            if (!GameOver)
            {
                Invoke("EndGame", 3.0f);
            }
            // set game over state
            GameOver        = true;
            GameOverUI();
        }
        else
        {
            // Rounded up, so 2.3 seconds left shows as 3.
            _Timer.text    = Mathf.Ceil(mTimeRemaining).ToString();
        }
    }

    public void OnCatchObject()
    {
        mScore++;
        _Score.text = mScore.ToString();
    }

    void Initialise()
    {
        _Score.text     = "0";
        mTimeRemaining  = Data.GameTime;
        _Timer.text     = mTimeRemaining.ToString();
    }

    void EndGame()
    {
        CalletorSceneManager sceneManager = CalletorSingleton<CalletorSceneManager>.Get;
        if (sceneManager != null)
        {
            string scene = gameObject.scene.name;
            sceneManager.UnloadAdditiveScene(scene);
            sceneManager.OnFinishUnload(() => sceneManager.LoadSceneAdditivelyAsync(scene, true));
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    void GameOverUI()
    {
        ScoreHolder.HighScore = Mathf.Max(mScore, ScoreHolder.HighScore);
        _Timer.text = string.Empty;
    }
    #endregion
}
