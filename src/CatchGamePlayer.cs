/*
 * Moves the catcher horizontally within the play-area edges it gets from the controller, and
 * counts a catch for each collider that enters its trigger.
 */
using UnityEngine;

public class CatchGamePlayer : MonoBehaviour
{
    #region Members
    [SerializeField]
    private float _MoveSpeed = 3.0f;

    float mMinXPosition, mMaxXPosition, mSpeedModifier;
    #endregion
    #region Methods
    void Start()
    {
        CatchGameController.Get.SetBounds(out mMinXPosition, out mMaxXPosition);
    }
    void Update()
    {
        float offset = mSpeedModifier * _MoveSpeed * Time.deltaTime;
        // Direction times speed, clamped to the edges: at x 3.9 with the right edge at 4, a step
        // of 0.5 stops at 4.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x + offset, mMinXPosition, mMaxXPosition), transform.position.y, transform.position.z);
    }

    void OnTriggerEnter(Collider other)
    {
        // Any collider that enters is destroyed and scored; nothing checks what it is.
        Destroy(other.gameObject);
        CatchGameController.Get.OnCatchObject();
    }

    internal void SetSpeedModifier(int speed)
    {
        mSpeedModifier = speed;
    }
    public void MoveLeft()
    {
        float offset = -1.0f * _MoveSpeed * Time.deltaTime;
        transform.position = new Vector3(Mathf.Clamp(transform.position.x + offset, mMinXPosition, mMaxXPosition), transform.position.y, transform.position.z);
    }
    public void MoveRight()
    {
        float offset = 1.0f * _MoveSpeed * Time.deltaTime;
        transform.position = new Vector3(Mathf.Clamp(transform.position.x + offset, mMinXPosition, mMaxXPosition), transform.position.y, transform.position.z);
    }
    #endregion
}
