using UnityEngine;

public class SnowFootprint : MonoBehaviour
{

    [SerializeField]
    private float _FadeTime = 5;

    [SerializeField]
    private AnimationCurve _AlphaCurve;

    [SerializeField]
    private MeshRenderer _MeshRenderer;

    private float mTimer;
    private Material mMaterial;


    // Use this for initialization
    private void Start()
    {
        mMaterial = _MeshRenderer.material;
    }

    // Update is called once per frame
    private void Update()
    {
        mTimer += Time.deltaTime;
        mMaterial.color = new Color(1, 1, 1, _AlphaCurve.Evaluate(mTimer / _FadeTime));
        if (mTimer > _FadeTime)
        {
            Destroy(gameObject);
        }
    }

    // The renderer's own copy of the material goes with the footprint.
    private void OnDestroy()
    {
        Destroy(mMaterial);
    }
}
