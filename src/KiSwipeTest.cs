/*
 * Listens for successful swipes from the input manager's swipe controller for as long as this
 * component exists, and defines the event argument types that the gesture controllers pass.
 * Subscribing in Start and removing in OnDestroy must reach the same controller instance, or the
 * handler stays attached.
 */
using UnityEngine;

public class KiSwipeTest : MonoBehaviour
{

  // Start is called before the first frame update
  protected void Start()
  {
    SubscribeToEvents();
  }

  protected void OnDestroy()
  {
    UnSubscribeToEvents();
  }

  private void SubscribeToEvents()
  {
    CalletorGestureSwipe gesture = CalletorSingleton<CalletorInputManager>.Get.GetCalletorInputController<CalletorGestureSwipe>()
                                as CalletorGestureSwipe;
    gesture.SuccessfulSwipe += SwipeHandler_SuccessfulSwipe;
  }

  private void UnSubscribeToEvents()
  {
    CalletorGestureSwipe gesture = CalletorSingleton<CalletorInputManager>.Get.GetCalletorInputController<CalletorGestureSwipe>()
                                as CalletorGestureSwipe;
    gesture.SuccessfulSwipe -= SwipeHandler_SuccessfulSwipe;
  }

  void SwipeHandler_SuccessfulSwipe(object sender, SwipeGestureEventArgs e)
  {
  }
}




/////////////////////////////////
///// Gesture Event Args  ///////
/////////////////////////////////
public class GestureEventArgs : System.EventArgs
{
  private Vector2 m_position;

  public GestureEventArgs(Vector2 position)
  {
    m_position = position;
  }

  /// <summary>
  /// Stored as a Vector2 and widened on return, so z is always 0.
  /// </summary>
  public Vector3 Position { get { return m_position; } }
}

public class LongTouchEventArgs : GestureEventArgs
{
  private float mStartTime;
  private float mCurrentTime;

  public LongTouchEventArgs(Vector2 position, float startTime, float currentTime) : base(position)
  {
    mStartTime = startTime;
    mCurrentTime = currentTime;
  }

  /// <summary>
  /// Elapsed seconds between the two stored times; for example, start 2.0 and current 2.5 give 0.5.
  /// </summary>
  public float Duration
  {
    get
    {
      return (mCurrentTime - mStartTime);
    }
  }

  public float StartTime { get { return mStartTime; } }

  public float CurrentTime { get { return mCurrentTime; } }
}

public class SwipeGestureEventArgs : System.EventArgs
{

  private SwipeParameters mSwipeParameters;

  public SwipeGestureEventArgs(SwipeParameters swipeParameters)
  {
    mSwipeParameters = swipeParameters;
  }

  public SwipeParameters SwipeParameters { get { return mSwipeParameters; } }

}
