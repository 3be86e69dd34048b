/*
 * Runs a timed swipe-sorting round. Swipes from the input handler move the current object left or
 * right, and the object handler reports through OnObjectMoved whether the sort was correct. A
 * correct sort raises the score and fades a popup. While time remains, the next object spawns
 * after a delay that shrinks as the score grows. The first move after time runs out disables
 * input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SwipeGameController : MonoBehaviour
{
	[SerializeField]
	private SwipeGameInputHandler _InputHandler;
	[SerializeField]
	private SwipeGameObjectHandler _ObjectHandler;
	[SerializeField]
	private Text _Timer;
	[SerializeField]
	private Image _RadialTimer;
	[SerializeField]
	private Text _Score;
	[SerializeField]
	private Text _ScorePopup;

	public SwipeGameData Data;

	private float mTimer;
	private int mScore;
	private float mTimeTilNextSpawn;
	private bool mShouldSpawnObject;

	private void Start()
	{
		_InputHandler.OnSwipeLeft  += HandleLeftSwipe;
		_InputHandler.OnSwipeRight += HandleRightSwipe;
		_ObjectHandler.OnObjectMoved += OnObjectMoved;

		mTimer = Data.GameTime;
		_Timer.text = Mathf.Ceil(mTimer).ToString();
		
		_ScorePopup.SetAlpha(0);
		_ObjectHandler.SpawnObject();
	}

	private void Update()
	{
		if (mTimer > 0)
		{
			mTimer -= Time.deltaTime;
			_Timer.text = Mathf.Ceil(mTimer).ToString();
			_RadialTimer.fillAmount = mTimer / Data.GameTime;
		}

		// Spawns only once a move has been reported and its delay has passed. Otherwise the
		// countdown keeps running.
		if (mTimeTilNextSpawn < 0 && mShouldSpawnObject)
		{
			_ObjectHandler.SpawnObject();
			mShouldSpawnObject = false;	
		}
		else
		{
			mTimeTilNextSpawn -= Time.deltaTime;
		}

	}

	public void OnObjectMoved(bool isCorrect)
	{
		if (isCorrect)
		{
			StartCoroutine(AddScore());
		}

		// The round ends only on the first move reported after the timer reaches zero.
		if (mTimer > 0)
		{
			mShouldSpawnObject = true;
			// With an initial delay of 1.0, a reduction of 0.1 and a score of 4, the delay is 0.6
			// seconds. It never goes below 0.
			mTimeTilNextSpawn = Mathf.Max(0f, Data.InitialSpawnDelay - Data.SpawnDelayReductionPerSuccess * mScore);
		}
		else
		{
			Endgame();
		}
	}

	private void HandleRightSwipe()
	{
		_ObjectHandler.MoveObjectRight();
	}

	private void HandleLeftSwipe()
	{
		_ObjectHandler.MoveObjectLeft();
	}

	private void Endgame()
	{
		_InputHandler.enabled = false;
	}

	private IEnumerator AddScore()
	{
		mScore++;
		_Score.text = mScore.ToString();

		// Its own timer, so the popup fade never changes the remaining game time.
		float popupTimer = 0;
		while (popupTimer < Data.ScorePopupTime)
		{
			popupTimer += Time.deltaTime;
			// Alpha follows the curve over normalized time from 0 to 1 across ScorePopupTime.
			_ScorePopup.SetAlpha(Data.ScorePopupAnimationAlpha.Evaluate(popupTimer / Data.ScorePopupTime));
			yield return null;
		}
	}
}
