/*
 * Pressing C hides the current particle object and shows the next one, wrapping to the first after
 * the last; the list must not be empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityParticlesManager : MonoBehaviour {

    [SerializeField]
    private List<GameObject> _Particles;

    int mCurrentParticle;

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.C))
        {
            _Particles[mCurrentParticle].SetActive(false);
            mCurrentParticle++;
            if(mCurrentParticle > _Particles.Count - 1)
            {
                mCurrentParticle = 0;
            }
            _Particles[mCurrentParticle].SetActive(true);
        }
    }
}
