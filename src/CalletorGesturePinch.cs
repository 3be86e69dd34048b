/*
 * Detects a two-finger gesture with a three-state machine that is fed the current touches on each
 * call. With exactly two touches, both moving starts the gesture, continued movement reports
 * progress, and either finger ending or being cancelled reports the end, as does every finger gone
 * while the count was not two (that end carries zeros). Every other event carries both positions and
 * their deltas. After an end, all fingers must lift before a new pinch can start.
 */
using UnityEngine;

public class CalletorGesturePinch : CalletorInputGuestureBase
{

  private enum GestureState
  {
    Ready,
    InProgress,
    Ended
  }

  /// <summary>
  /// Starts at Ready, the enum's default value.
  /// </summary>
  private GestureState mState;

  public delegate void TapHandler(object sender, PinchEventArgs e);


  // Creating the events from the delegate above 
  public event TapHandler PinchStart;
  public event TapHandler PinchProgress;
  public event TapHandler PinchEnd;

  public override void UpdateTouch(Touch[] touches)
  {
    int numTouches = touches.Length;
    // Ended absorbs every update until no touches remain, so lifting one finger and putting it
    // back does not start a second pinch.
    if (mState == GestureState.Ended)
    {
      if (numTouches == 0)
      {
        mState = GestureState.Ready;
      }
      return;
    }

    // Any touch count other than two is ignored and leaves the state as it is, so a third finger
    // pauses the gesture without ending it; once every finger has gone, a pinch still in progress
    // ends, with no positions left to report.
    if (numTouches == 0 && mState == GestureState.InProgress)
    {
      OnPinchEnd(Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero);
      mState = GestureState.Ready;
    }
    if (numTouches == 2)
    {
      // Finger one and finger two are simply the order of the touches array.
      Touch touch1 = touches[0];
      Touch touch2 = touches[1];
      switch (mState)
      {
        case GestureState.Ready:
          // Both fingers must report Moved in the same frame; while either is stationary the
          // gesture keeps waiting in Ready.
          if (touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved)
          {
            OnPinchStart(touch1.position, touch2.position, touch1.deltaPosition, touch2.deltaPosition);
            mState = GestureState.InProgress;
          }
          break;
        case GestureState.InProgress:
          // A frame where one finger is stationary and neither has ended reports nothing but keeps
          // the pinch alive.
          if (touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved)
          {
            OnPinchProgress(touch1.position, touch2.position, touch1.deltaPosition, touch2.deltaPosition);
          }
          else if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Canceled || touch2.phase == TouchPhase.Canceled)
          {
            OnPinchEnd(touch1.position, touch2.position, touch1.deltaPosition, touch2.deltaPosition);
            mState = GestureState.Ended;
          }
          break;
        default:
          DebugUtils.LogError("SwipeGesture.Update {0} not recognised.", mState);
          break;
      }
    }
  }
  public override void UpdateMouse()
  {

  }

  //Creating Event 
  void OnPinchStart(Vector2 fingerOnePosition, Vector2 fingerTwoPosition, Vector2 fingerOneDeltaPosition, Vector2 fingerTwoDeltaPosition)
  {
    if (PinchStart != null)
      PinchStart(this, new PinchEventArgs(fingerOnePosition, fingerTwoPosition, fingerOneDeltaPosition, fingerTwoDeltaPosition));
  }

  void OnPinchProgress(Vector2 fingerOnePosition, Vector2 fingerTwoPosition, Vector2 fingerOneDeltaPosition, Vector2 fingerTwoDeltaPosition)
  {
    if (PinchProgress != null)
      PinchProgress(this, new PinchEventArgs(fingerOnePosition, fingerTwoPosition, fingerOneDeltaPosition, fingerTwoDeltaPosition));
  }

  void OnPinchEnd(Vector2 fingerOnePosition, Vector2 fingerTwoPosition, Vector2 fingerOneDeltaPosition, Vector2 fingerTwoDeltaPosition)
  {
    if (PinchEnd != null)
      PinchEnd(this, new PinchEventArgs(fingerOnePosition, fingerTwoPosition, fingerOneDeltaPosition, fingerTwoDeltaPosition));
  }
}


/// <summary>
/// Immutable snapshot of both finger positions in screen pixels and of each finger's movement since
/// its last change.
/// </summary>
public class PinchEventArgs : System.EventArgs
{
  private Vector2 m_positionOne;
  private Vector2 m_positionTwo;
  private Vector2 m_deltapositionOne;
  private Vector2 m_deltapositionTwo;

  public PinchEventArgs(Vector2 positionOne, Vector2 positionTwo, Vector2 deltapositionOne, Vector2 deltapositionTwo)
  {
    m_positionOne = positionOne;
    m_positionTwo = positionTwo;
    m_deltapositionOne = deltapositionOne;
    m_deltapositionTwo = deltapositionTwo;
  }

  public Vector2 PositionOne { get { return m_positionOne; } }
  public Vector2 PositionTwo { get { return m_positionTwo; } }
  public Vector2 DeltaPositionOne { get { return m_deltapositionOne; } }
  public Vector2 DeltaPositionTwo { get { return m_deltapositionTwo; } }
}
