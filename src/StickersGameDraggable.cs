using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 2D Drag and Drop
/// This script allows drag and drop for Panels (or any other object) in Unity 2D games.
/// Attach this script to the Panel or any other object you want to be Draggable.
/// The object you want to be draggable must have Image component and be included in a Canvas.
/// </summary>
[RequireComponent (typeof(Image))]
public class StickersGameDraggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	public enum DraggableObjectType
	{
		Object = 0,
		Character = 1,
	}

	/// <summary>
	/// Indicates whether the dragging plane follows the surface under the pointer.
	/// </summary>
	public bool DragOnSurfaces = true;

	/// <summary>
	/// The Transform of the object we want to flip.
	/// </summary>
	public Transform FlipTransform;

	[HideInInspector]
	public bool IsMoving = false;

	public bool ReturnWhenRemoved;

	/// <summary>
	/// The parent of this Draggable while it is on the canvas.
	/// </summary>
	public GameObject ParentWhileActive;

	public DraggableObjectType GameObjectType;

	/// <summary>
	/// The last selected draggable.
	/// </summary>
	private static GameObject sLastDraggable;

	public static bool sAllFrozen = false;

	private static List<GameObject> sAllDraggables = new List<GameObject> ();
	private static List<GameObject> sAllDraggablesOnCanvas = new List<GameObject> ();
	private static Dictionary<string, Vector3> sSavedPositions = new Dictionary<string, Vector3> ();

	private Vector3 mSnapLocalPosition;
	private Vector3 mSnapWorldPosition;

	private Canvas mCanvas;
	private Dictionary<int, GameObject> mCopiesOfSelf = new Dictionary<int, GameObject> ();
	private Dictionary<int, RectTransform> mDraggingPlanes = new Dictionary<int, RectTransform> ();
	private RectTransform mRectTransform;

	private Transform mOriginalParentTransform;

	private bool mAnalyticEventAlreadySent = false;
	private bool mIsInScrollBar = true;

	private FlipOrientation mFlipOrientation = new FlipOrientation ();
	private string mStickerName;

	private StickersGamePinchScale mPinchScale;

	private static bool sIsReset = false;


	/// <summary>
	/// This distance is the amount of pixels that the distance between the
	/// draggable position and the it's spawn position should be in order to
	/// be forced back into the scroll bar when it's being dragged.
	/// </summary>
	private static float HORIZONTAL_SNAP_THRESHOLD_FOR_SCREEN_SPACE_OVERLAY = 200f;

	/// <summary>
	/// This distance is the amount of units that the distance between the
	/// draggable position and the it's spawn position should be in order to
	/// be forced back into the scroll bar when it's being dragged.
	/// </summary>
	private static float HORIZONTAL_SNAP_THRESHOLD_FOR_SCREEN_SPACE_CAMERA = 1.5f;

	/// <summary>
	/// The local scale of the object WHILE it's dragged in the scroll bar
	/// </summary>
	public Vector3 mLocalScaleOnScrollBar = Vector3.one;

	/// <summary>
	/// The local scale of the object WHILE it's dragged on the screen canvas
	/// </summary>
	public Vector3 mLocalScaleOnCanvas = Vector3.one;

	public bool IsInScrollBar {
		get {	return mIsInScrollBar; }
	}

	public static void ResetAll()
	{
		sLastDraggable = null;
		sAllDraggables = new List<GameObject> ();
		sAllDraggablesOnCanvas = new List<GameObject> ();
		sAllFrozen = false;
	}

	public static void ClearLists()
	{
		sAllDraggables.Clear ();
		sAllDraggablesOnCanvas.Clear ();
		sIsReset = true;
	}

	public static List<GameObject> AllDraggables()
	{
		return sAllDraggables;
	}

	public static void DeselectCurrent()
	{
		sLastDraggable = null;
	}

	private string GetStickerName()
	{
		StickersGameDraggable draggable = gameObject.GetComponent<StickersGameDraggable> ();
		Image image = draggable.GetComponent<Image> ();
		string name = image.sprite.name;
		return name;
	}

	public static void SaveAllPositionsOnCanvas(int saveIndex)
	{
		foreach (GameObject draggable in sAllDraggablesOnCanvas)
		{
			StickersGameDraggable draggableComponent = draggable.GetComponent<StickersGameDraggable> ();
			Debug.Log ("Saving Draggable: " + draggableComponent.mStickerName);
			draggableComponent.SavePositionOnCanvas ();
		}
	}

	public static void RestoreAllPositionsOnCanvas(int saveIndex)
	{
		foreach (GameObject draggable in sAllDraggables)
		{
			StickersGameDraggable draggableComponent = draggable.GetComponent<StickersGameDraggable> ();
			draggableComponent.RestorePreviousPositionOnCanvas ();
		}
		EnforceVerticalDrawOrderOnCanvas ();
	}

	private static void EnforceVerticalDrawOrderOnCanvas()
	{
		sAllDraggablesOnCanvas.Sort(delegate (GameObject a, GameObject b)
		{
			return b.transform.position.y.CompareTo (a.transform.position.y);
		});
			
		int siblingIndex = 0;
		foreach (GameObject draggableOnCanvas in sAllDraggablesOnCanvas)
		{
				draggableOnCanvas.transform.SetSiblingIndex (siblingIndex++);
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		if(!sIsReset)
		{
			ClearLists ();
		}
		mStickerName = this.gameObject.transform.parent.gameObject.name;

		if (ParentWhileActive == null)
		{
			DebugUtils.LogError ("ParentWhileActive is not set");
			gameObject.SetActive (false);
		}

		mCanvas = StickersGameDraggable.FindInParents<Canvas> (gameObject);
		if (mCanvas == null)
		{
			DebugUtils.LogError ("Cannot find Canvas for " + this.gameObject.name);
			gameObject.SetActive (false);
		}

		mRectTransform = gameObject.GetComponent<RectTransform> ();
		if (mRectTransform == null)
		{
			DebugUtils.LogError ("Cannot find RectTransform for " + this.gameObject.name);
			gameObject.SetActive (false);
		}

		if (!sAllDraggables.Contains (gameObject))
		{
			sAllDraggables.Add (this.gameObject);
		}
		mOriginalParentTransform = this.transform.parent;
		mPinchScale = this.GetComponent<StickersGamePinchScale> ();
		IsMoving = false;

		if (mStickerName.Contains ("Umbrella")) {
			mLocalScaleOnCanvas = new Vector3 (4, 4, 1);
		}
	}

	public void Start()
	{
		
	}

	#region IBeginDragHandler implementation

	public void OnBeginDrag (PointerEventData pointerEventData)
	{
		if (sAllFrozen || Input.touchCount == 2)
		{
			return;
		}
		IsMoving = true;
		sLastDraggable = this.gameObject;

		OnBeginDragSelf (pointerEventData);
		EnforceVerticalDrawOrderOnCanvas ();
	}

	#endregion

	/// <summary>
	/// When you drag over the Panel, Parent or Child.
	/// </summary>
	#region IDragHandler implementation

	public void OnDrag (PointerEventData pointerEventData)
	{
		if (sAllFrozen || Input.touchCount == 2)
		{
			return;
		}

		if (mIsInScrollBar) {
			OnDragWhileInScrollBar (pointerEventData);
		} else {
			OnDragWhenSeparateFromScrollBar (pointerEventData);
		}
	}

	#endregion

	/// <summary>
	/// When you drop the Panel, Parent or Child. 
	/// </summary>
	#region IEndDragHandler implementation

	public void OnEndDrag (PointerEventData pointerEventData)
	{
		if (sAllFrozen || Input.touchCount == 2)
		{
			return;
		}

		if (mIsInScrollBar) {
			OnEndDragWhileInScrollBar (pointerEventData);
		} else {
			OnEndDragWhileSeparateFromScrollBar (pointerEventData);
		}
		IsMoving = false;
	}

	#endregion

	/// <summary>
	/// Allows the user to tap an element in the scroll view.
	/// </summary>
	#region IPointerClickHandler implementation

	public void OnTouch()
	{
		if (Input.touchCount == 2)
		{
			return;
		}
		sLastDraggable = this.gameObject;
	}

	/// <summary>
	/// Allows the user to flip an element in the scroll view.
	/// </summary>
	#region IPointerClickHandler implementation
	public void OnTouchToFlip()
	{
		if (Input.touchCount == 2)
		{
			return;
		}

		if (IsSlected ()) {
			mFlipOrientation.FlipHorizontally (FlipTransform);
		}
	}
	#endregion

	

	private void OnDestroy()
	{
		sAllDraggables.Remove (this.gameObject);
		sAllDraggablesOnCanvas.Remove (this.gameObject);
		if (sAllDraggables.Count == 0)
		{
			sIsReset = false;
		}
	}

	public bool IsSlected()
	{
		if (mIsInScrollBar)
		{
			return false;
		}
		if (sAllFrozen)
		{
			return false;
		}
		return sLastDraggable == this.gameObject;
	}

	public void SetButtonInteractable(bool value)
	{
		Button button = this.gameObject.GetComponent<Button> ();
		if (button != null) {
			button.interactable = value;
			ColorBlock cb = button.colors;
			cb.disabledColor = Color.white;
			button.colors = cb;
		}
	}

	#endregion

	/// <summary>
	/// Places the draggable at the given local position in the canvas container.
	/// Note that this is local to the viewport of the scroll container, and
	/// will be relative to whichever element is the current scroll position
	/// in the container (i.e. NOT absolute to the entire screen area of the scroll bar)
	/// </summary>
	public void PlaceOnCanvas(Vector3 localPosition)
	{
		mSnapWorldPosition = this.mRectTransform.position;
		PullAwayFromScrollBar ();
		mRectTransform.localPosition = localPosition;
		sLastDraggable = this.gameObject;
	}

	public void OnClose()
	{
		SnapBackToScrollBar ();
	}

	/// <summary>
	/// If the user tapped on the image without dragging, they are flipping
	/// this draggable.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (!eventData.dragging) {
			OnTouchToFlip ();
		}
	}

	#region Private Image Copies

	private void CreateCopy(int index)
	{
		mCopiesOfSelf[index] = new GameObject("Draggable" + string.Format("{0:D2}", mCopiesOfSelf.Count - 1));
		mCopiesOfSelf[index].transform.SetParent(ParentWhileActive.transform);

		//Newly created image added next to the this sticker
		Image imageForNewCopy = mCopiesOfSelf [index].AddComponent<Image> ();
		CanvasGroup canvasGroupForNewCopy = mCopiesOfSelf [index].AddComponent<CanvasGroup> ();
		canvasGroupForNewCopy.blocksRaycasts = false;
		imageForNewCopy.sprite = this.GetComponent<Image> ().sprite;
	}

	private void SetDraggingPlanes(int index)
	{
		if(DragOnSurfaces)
		{
			mDraggingPlanes[index] = transform as RectTransform;
		}
		else
		{
			mDraggingPlanes[index] = mCanvas.transform as RectTransform;
		}
	}

	/// <summary>
	/// When you begin your drag, we create a copy of the sticker for
	/// when we are focussing on the sticker.
	/// </summary>
	/// <param name="pointerEventData">Pointer event data.</param>
	private void OnBeginDragCopy(PointerEventData pointerEventData)
	{
		int index = pointerEventData.pointerId;

		CreateCopy(index);
		PlaceCopyAtMousePosition(pointerEventData);
		SetDraggingPlanes(index);
	}

	/// <summary>
	/// When you begin your drag, we will store the dragging plane
	/// </summary>
	/// <param name="pointerEventData">Pointer event data.</param>
	private void OnBeginDragSelf(PointerEventData pointerEventData)
	{
		int index = pointerEventData.pointerId;

		if (mIsInScrollBar) {	
			mSnapWorldPosition = mRectTransform.position;
			if (IsCloseToScrollBar(mRectTransform, pointerEventData)) {
				this.PassEventToAllParents<IBeginDragHandler> (delegate(IBeginDragHandler parent) {
					parent.OnBeginDrag (pointerEventData);
				});
			} else {
				PullAwayFromScrollBar ();
			}
		}
		SetDraggingPlanes (index);
	}

	private void OnDragWhileInScrollBar(PointerEventData pointerEventData)
	{
		if (IsCloseToScrollBar(mRectTransform, pointerEventData)) {
			this.PassEventToAllParents<IDragHandler> (delegate(IDragHandler parent) {
				parent.OnDrag (pointerEventData);
			});
		} else {
			PullAwayFromScrollBar ();
		}
	}

	private void OnDragWhenSeparateFromScrollBar(PointerEventData pointerEventData)
	{
		PlaceAtMousePosition (mRectTransform, pointerEventData);
		EnforceVerticalDrawOrderOnCanvas ();
	}

	/// <summary>
	/// When you end your drag, we will pass the event on to the Scroll View
	/// so the scroll view and continue scrolling,
	/// OR
	/// the draggable is pulled away from the scroll bar
	/// (Depending on whether you released within the threshold or not
	/// </summary>
	/// <param name="pointerEventData">Pointer event data.</param>
	private void OnEndDragWhileInScrollBar(PointerEventData pointerEventData)
	{
		if (IsCloseToScrollBar(mRectTransform, pointerEventData)) {
			this.PassEventToAllParents<IEndDragHandler> (delegate(IEndDragHandler parent) {
				parent.OnEndDrag (pointerEventData);
			});
		} else {
			PullAwayFromScrollBar ();
		}
	}

	/// <summary>
	/// When you end your drag and you are no longer dragging within the scroll bar
	/// we need to check to see if you released over a valid draggable surface
	/// if not, we will snap back to the original scroll bar position.
	/// </summary>
	private void OnEndDragWhileSeparateFromScrollBar(PointerEventData pointerEventData)
	{
		if (IsCloseToScrollBar (mRectTransform, pointerEventData) || IsOutsideOfScreen(mRectTransform, pointerEventData)) {
			SnapBackToScrollBar ();
		}
		EnforceVerticalDrawOrderOnCanvas ();
	}

	/// <summary>
	/// Places the copy under the mouse position.
	/// </summary>
	private void PlaceCopyAtMousePosition(PointerEventData pointerEventData)
	{
		int index = pointerEventData.pointerId; 

		if (!mCopiesOfSelf.ContainsKey (index)) {
			return;
		}
			
		if (DragOnSurfaces && pointerEventData.pointerEnter != null && pointerEventData.pointerEnter.transform as RectTransform != null)
		{
			mDraggingPlanes[index] = pointerEventData.pointerEnter.transform as RectTransform;
		}

		RectTransform rectTransform = mCopiesOfSelf [index].GetComponent<RectTransform> ();
		if (rectTransform == null)
		{
			DebugUtils.LogError ("Cannot find RectTransform for " + mCopiesOfSelf [index].name);
		}

		PlaceAtMousePosition (rectTransform, pointerEventData);
	}

	private void PlaceAtMousePosition(RectTransform rectTransform, PointerEventData pointerEventData)
	{
		Vector3 globalMousePosition;
		if (GetGlobalMousePosition (rectTransform, pointerEventData, out globalMousePosition))
		{
			rectTransform.position = globalMousePosition;
			if (mDraggingPlanes.ContainsKey(pointerEventData.pointerId))
			{
				rectTransform.rotation = mDraggingPlanes[pointerEventData.pointerId].rotation;
			}
		}
	}

	private void DestroyCopy(int index)
	{
		if (mCopiesOfSelf[index] != null)
		{
			GameObject.Destroy(mCopiesOfSelf[index]);
		}
		mCopiesOfSelf[index] = null;
	}

	#endregion

	#region PositionHelpers

	private bool IsCloseToScrollBar(RectTransform rectTransform, PointerEventData pointerEventData)
	{
		Vector3 globalMousePosition;
		if(GetGlobalMousePosition(rectTransform, pointerEventData, out globalMousePosition))
		{
			Vector3 diff = globalMousePosition - mSnapWorldPosition;
			float threshold = HORIZONTAL_SNAP_THRESHOLD_FOR_SCREEN_SPACE_OVERLAY;
			if (mCanvas.renderMode == RenderMode.ScreenSpaceCamera)
			{
				threshold = HORIZONTAL_SNAP_THRESHOLD_FOR_SCREEN_SPACE_CAMERA;
			}
			return (Mathf.Abs (diff.x) <= threshold);
		}
		return true;
	}

	/// <summary>
	/// Determines whether this instance is outside of screen.
	/// This is only really meaningful when the local position is scaled on the main
	/// canvas (aka while it's "in focus). When set as a child of the window canvas
	/// it will go behind the scroll bar, so we disable this check in that case.
	/// </summary>
	/// <returns><c>true</c> if this instance is outside of screen; otherwise, <c>false</c>.</returns>
	private bool IsOutsideOfScreen(RectTransform rectTransform, PointerEventData pointerEventData)
	{
		Vector3 absoluteLocalPosition = new Vector3(Mathf.Abs (rectTransform.localPosition.x), Mathf.Abs (rectTransform.localPosition.y), 0);
		Vector3 diff = absoluteLocalPosition - new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		float threshold = 113f;
		return (diff.x >= threshold || diff.y >= threshold);
	}

	private bool GetGlobalMousePosition(RectTransform rectTransform, PointerEventData pointerEventData, out Vector3 globalMousePosition)
	{
		return RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, pointerEventData.position, pointerEventData.pressEventCamera, out globalMousePosition);
	}

	#endregion

	private void PullAwayFromScrollBar()
	{
		this.mPinchScale.SnapButtons ();
		mIsInScrollBar = false;
		mPinchScale.IsInScrollBar = false;
		mSnapLocalPosition = mRectTransform.localPosition;

		this.transform.SetParent (ParentWhileActive.transform);
		if (!sAllDraggablesOnCanvas.Contains (this.gameObject))
		{
			sAllDraggablesOnCanvas.Add (this.gameObject);
		}

		mRectTransform.localScale = mLocalScaleOnCanvas;
	}

	private void SnapBackToScrollBar()
	{
		mFlipOrientation.ResetHorizontally (FlipTransform);

		mIsInScrollBar = true;
		mPinchScale.IsInScrollBar = true;
		this.transform.SetParent (mOriginalParentTransform);
		mRectTransform.localPosition = mSnapLocalPosition;

		sAllDraggablesOnCanvas.Remove (this.gameObject);

		mRectTransform.localScale = mLocalScaleOnScrollBar;

		if (sSavedPositions.ContainsKey (mStickerName)) {
			sSavedPositions.Remove (mStickerName);
		}
	}

	private static T FindInParents<T>(GameObject gameObject) where T : Component
	{
		if (gameObject == null)
		{
			return null;
		}
			
		var comp = gameObject.GetComponent<T>();

		if (comp != null)
		{
			return comp;
		}

		var t = gameObject.transform.parent;
		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

	private void PassEventToAllParents<T>(Action<T> action) where T : IEventSystemHandler
	{
		Transform ancestor = this.transform.parent;
		while (ancestor != null) 
		{
			foreach (Component component in ancestor.GetComponents<Component> ()) {
				if (component is T) {
					action ((T)(IEventSystemHandler)component);
				}
			}
			ancestor = ancestor.parent;
		}
	}

	private void SavePositionOnCanvas()
	{
		sSavedPositions [mStickerName] = mRectTransform.position;
	}

	private void RestorePreviousPositionOnCanvas()
	{
		if (!sSavedPositions.ContainsKey (mStickerName)) {
			GameObject.Destroy (this.gameObject);
			return;
		}

		PullAwayFromScrollBar ();
		SetButtonInteractable (false);
		mRectTransform.position = sSavedPositions [mStickerName];
	}
}
