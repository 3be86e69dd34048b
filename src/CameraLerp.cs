/*
 * Moves the camera framing with the player's depth. Every frame, Update reads the player's Z
 * position and eases the CameraController's offset Z and normal field of view between near and far
 * values. Initialise caches the main camera's starting Euler rotation and an end rotation tilted
 * by m_lerpRotationAmount on X. LerpCameraAngleUpwards and ResetLerp tween between those two
 * rotations, and between a field of view of 30 and m_zoomOutValue. When each one finishes, it
 * zeroes the other's timer to hand off.
 */
using UnityEngine;


public class CameraLerp : MonoBehaviour 
{
	/* LERP Speed */
	[Header("Movement variables")]
	[SerializeField] private float m_lerpTime;

	// How far we want the Camera to be lerped forward & backwards by
	[SerializeField]private float m_lerpRotationAmount;

	// The Z position we will lerp the Camera.x at
	[SerializeField] private float m_rotateUpZThreshold;

	/* GameObjects */
	[SerializeField] private GameObject m_Player;
	private GameObject m_sceneCamera = null;

	// Set values for the x rotation of the LERP
	private Vector3 m_EndRotation;
	private Vector3 m_cameraStartRotation;
	private Vector3 m_cameraCurrentRotation;
	private float m_currentLerpTime = 0;
	/// <summary>
	/// Initialise sets this to m_lerpTime, so the reset tween begins already finished.
	/// </summary>
	private float m_currentResetTime = 0;
    [SerializeField] private float m_zoomOutValue = 37;

    /* Functions - 
	 * Initialise() - initialises values for controlling camera rotation
	 * CurrentPlayerZPosition() - returns the Z axis position of the player
	 * LerpCameraAngleUpwards() - when called, lerps the Camera's x axis orientation
	 * ResetLerp() - Moves the Camera back to original rotation value
	 * RotateCameraBasedOnZPosition() - Adjusts the camera offset and field of view from the Player's Z axis position
	 */


    void Start ()
	{
		Initialise ();
	}

	void Update () 
	{
		RotateCameraBasedOnZPosition ();
	}

	// function to gather necessary values from Unity's camera
	void Initialise()
	{
		m_sceneCamera = Camera.main.gameObject;
		m_cameraStartRotation = m_sceneCamera.transform.rotation.eulerAngles;
		m_cameraCurrentRotation = m_cameraStartRotation;

		// Only X changes. A start X of 20 with m_lerpRotationAmount 10 gives an end X of 10.
		m_EndRotation = new Vector3(m_cameraCurrentRotation.x - m_lerpRotationAmount, m_cameraCurrentRotation.y, m_cameraCurrentRotation.z);

		m_currentResetTime = m_lerpTime;
	}

	// unitys lerp method between two vectors that increases the current camera x to the end value over time specified by Lerp Time
	// will continue until lerp time is reached then reset LerpTime
	void LerpCameraAngleUpwards ()
	{
		// Increment lerp time
		m_currentLerpTime += Time.deltaTime;

		// Check if we have reached the desired lerp time
		if((m_currentLerpTime) >= m_lerpTime)
		{
			// cap lerp time
			m_currentLerpTime = m_lerpTime;
			// Zeroing the reset timer lets ResetLerp run for its full duration next.
			m_currentResetTime = 0.0f;
		}
		else 
		{
			// Normalise Lerp Rate by Lerptime
			float t = m_currentLerpTime / m_lerpTime;
			// Fluctuate Lerp Speed (Ease In)
			t = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);   
			// begin to lerp the camera 
			m_cameraCurrentRotation = Vector3.Lerp(m_cameraStartRotation , m_EndRotation, t);
			// set the camera to the new lerped position
			m_sceneCamera.transform.rotation = Quaternion.Euler(m_cameraCurrentRotation);
            
            // The field of view follows the same eased t from 30 to m_zoomOutValue. Halfway
            // through the time, t = 1 − cos(π/4) ≈ 0.29, so with 37 the view is about 32.
            m_sceneCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(30, m_zoomOutValue, t);
        }
	}

	// Resets the Camera's rotation when reset time is true
	void ResetLerp()
	{
		// Increment lerp time
		m_currentResetTime += Time.deltaTime;
		// Check if we have reached the desired reset time
		if((m_currentResetTime) >= m_lerpTime)
		{
			// cap reset time
			m_currentResetTime = m_lerpTime;
			// Zeroing the lerp timer lets LerpCameraAngleUpwards start over.
			m_currentLerpTime = 0.0f;
		}
		else 
		{
			// Normalise Lerp Rate by Reset Time
			float t = m_currentResetTime / m_lerpTime;
			// Fluctuate reset speed 
			t = Mathf.Sin(t * Mathf.PI * 0.5f);  
			// Lerp the camera back to it's original rotation value.
			m_cameraCurrentRotation = Vector3.Lerp(m_EndRotation, m_cameraStartRotation, t);
			// set the camera to the new lerped position
			m_sceneCamera.transform.rotation = Quaternion.Euler(m_cameraCurrentRotation);


            // Sine easing moves fastest at the start. Halfway through, t ≈ 0.71, so the view is
            // already back to about 32 from 37.
            m_sceneCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(m_zoomOutValue, 30, t);
        }
	}

	// Gets current z position of the player
	// and eases the camera offset and field of view between their near and far values
	void RotateCameraBasedOnZPosition ()
	{
        float z = CurrentPlayerZPosition();

        Debug.Log(z);

        // InverseLerp clamps its result, so a Z at or below -22 gives 0 and a Z at or above 16
        // gives 1.
        float t = Mathf.InverseLerp(-22, 16, z);

        // Ease-out: Z = -3 sits halfway (t = 0.5), which becomes sin(π/4) ≈ 0.71.
        t = Mathf.Sin(t * Mathf.PI * 0.5f);

        // With t ≈ 0.71, the offset Z is about -32.6 and the view is about 40.6. GetComponent
        // needs a CameraController on this same object.
        GetComponent<CameraController>()._CameraOffset.z = Mathf.Lerp(-39, -30, t);
        GetComponent<CameraController>()._NormalViewFOV = Mathf.Lerp(30, 45, t);
    }

    // Get the 3D position relative to the world and return
    float CurrentPlayerZPosition ()
	{
		return m_Player.transform.position.z;
	}
}
