using UnityEngine;

public class StickersGamePinchScale : MonoBehaviour
{
    /// <summary>
    /// The scale factor multiplier for maximum scale.
    /// </summary>
    [SerializeField]
    private float _MaxScaleFactor = 3f;

    /// <summary>
    /// The minimum scale factor multiplier for minimum scale.
    /// </summary>
    [SerializeField]
    private float _MinScaleFactor = 0.8f;

    /// <summary>
    /// The sticker transform to adjust the scale.
    /// </summary>
    [SerializeField]
    private Transform _StickerTransform;

    /// <summary>
    /// The glow transform to use.
    /// </summary>
    [SerializeField]
    private Transform _GlowTransform;

    /// <summary>
    /// The sticker draggable class.
    /// </summary>
    [SerializeField]
    private StickersGameDraggable _StickerDraggable;

    /// <summary>
    /// The remove button.
    /// </summary>
    [SerializeField]
    private GameObject _RemoveButton;

    /// <summary>
    /// Is the sticker in a scroll bar?
    /// </summary>
    [HideInInspector]
    public bool IsInScrollBar;

    /// <summary>
    /// The pinch event handler.
    /// </summary>
    private CalletorGesturePinch mPinchHandler;

    /// <summary>
    /// The tap event handler.
    /// </summary>
    private CalletorInputGestureTap mTapHandler;

    /// <summary>
    /// Is the user pinching?
    /// </summary>
    private bool mIsUserPinch;

    /// <summary>
    /// The finger one position.
    /// </summary>
    private Vector2 mFingerOnePosition;

    /// <summary>
    /// The finger two position.
    /// </summary>
    private Vector2 mFingerTwoPosition;

    /// <summary>
    /// The finger one delta position.
    /// </summary>
    private Vector2 mFingerOneDeltaPosition;

    /// <summary>
    /// The finger two delta position.
    /// </summary>
    private Vector2 mFingerTwoDeltaPosition;

    /// <summary>
    /// The max scale for this sticker.
    /// </summary>
    private Vector3 mMaxScale;

    /// <summary>
    /// The minimum scale for this sticker.
    /// </summary>
    private Vector3 mMinScale;

    /// <summary>
    /// The previous distance between the two fingers.
    /// </summary>
    private float mPrevFingerDistance;

    /// <summary>
    /// How many stickers have started and are not destroyed; multi-touch stays on while any is left.
    /// </summary>
    private static int sStartedCount;

    // Use this for initialization
    protected void Start()
    {
        Input.multiTouchEnabled = true;
        sStartedCount++;

        // Initialize the IsInScrollBar state.
        this.IsInScrollBar = true;

        //  Initialize the max and min scale.
        this.mMaxScale = this._StickerTransform.localScale * this._MaxScaleFactor;
        this.mMinScale = this._StickerTransform.localScale * this._MinScaleFactor;

        // Set the user pinch boolean.
        this.mIsUserPinch = false;

        // Subscribe to the events.
        this.SubscribeToEvents();
    }

    protected void OnDestroy()
    {
        if (this.mPinchHandler != null)
        {
            this.UnSubscribeToEvents();
        }

        if (--sStartedCount == 0)
        {
            Input.multiTouchEnabled = false;
        }
    }

    // Update is called once per frame.
    private void Update()
    {
        // If the user is pinching, and the sticker is not in the scroll bar.
        if (this.mIsUserPinch && !this.IsInScrollBar)
        {
            this.UpdatePinch();
        }
        // We check that touch count is zero, because sometimes the sticker gets stuck disabled.
        else if (Input.touchCount == 0)
        {
            // Set back dragging.
            this._StickerDraggable.enabled = true;
        }
    }

    /// <summary>
    /// Subscribe to events.
    /// </summary>
    private void SubscribeToEvents()
    {
        if (CalletorSingleton<CalletorInputManager>.Get == null)
        {
            return;
        }

        this.mPinchHandler = CalletorSingleton<CalletorInputManager>.Get.GetCalletorInputController<CalletorGesturePinch>() as CalletorGesturePinch;

        this.UnSubscribeToEvents();

        //  Pinch is on mPinchHandler.
        this.mPinchHandler.PinchStart += this.OnPinchStart;
        this.mPinchHandler.PinchProgress += this.OnPinchUpdate;
        this.mPinchHandler.PinchEnd += this.OnPinchEnd;
    }

    private void UnSubscribeToEvents()
    {
        this.mPinchHandler.PinchStart -= this.OnPinchStart;
        this.mPinchHandler.PinchProgress -= this.OnPinchUpdate;
        this.mPinchHandler.PinchEnd -= this.OnPinchEnd;
    }

    /// <summary>
    /// On Pinch Start Event.
    /// </summary>
    /// <param name="o">O.</param>
    /// <param name="e">The event args.</param>
    private void OnPinchStart(object o, PinchEventArgs e)
    {
        // Make sure the object is selected, not moving, and not in the scroll bar.
        if (!this._StickerDraggable.IsSlected() || this._StickerDraggable.IsMoving || this.IsInScrollBar)
        {
            return;
        }

        // Disable draggable to allow pinching.
        this._StickerDraggable.enabled = false;
    }
        
    private void OnPinchUpdate(object o, PinchEventArgs e)
    {
        if (!this._StickerDraggable.IsSlected() || this._StickerDraggable.IsMoving || this.IsInScrollBar)
        {
            return;
        }

        if (!this.mIsUserPinch)
        {
            this.mIsUserPinch = true;
        }

        this.mFingerOnePosition = e.PositionOne;
        this.mFingerTwoPosition = e.PositionTwo;
        this.mFingerOneDeltaPosition = e.DeltaPositionOne;
        this.mFingerTwoDeltaPosition = e.DeltaPositionTwo;
    }

    private void OnPinchEnd(object o, PinchEventArgs e)
    {
        // The pinch ends whatever the sticker's state, so Update gives dragging back.
        this.mIsUserPinch = false;

        // Make sure the object is selected, not moving, and not in the scroll bar.
        if (!this._StickerDraggable.IsSlected() || this._StickerDraggable.IsMoving || this.IsInScrollBar)
        {
            return;
        }
    }

    /// <summary>
    /// Update the pinch of the sticker using the user pinch positions.
    /// </summary>
    private void UpdatePinch()
    {
        float fingerDistance = (this.mFingerOnePosition - this.mFingerTwoPosition).magnitude;
        if (fingerDistance != 0 && this.mPrevFingerDistance != fingerDistance)
        {
            // Determine the scale to modify the sticker transform.
            var tScale = Mathf.Clamp01(fingerDistance / 1200);
            this._StickerTransform.localScale = Vector3.Lerp(this.mMinScale, this.mMaxScale, tScale);
        }

        this.mPrevFingerDistance = fingerDistance;

        // Snap the buttons back to the sticker position.
        this.SnapButtons();
    }

    /// <summary>
    /// Snaps the buttons back to the sticker position.
    /// </summary>
    public void SnapButtons()
    {
        this._RemoveButton.transform.localPosition = new Vector3((this._GlowTransform.localPosition.x + 65f) * this._StickerTransform.localScale.y, (this._GlowTransform.localPosition.y + 65f) * this._StickerTransform.localScale.y, this._GlowTransform.localPosition.z);  
    }
}
