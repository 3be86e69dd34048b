using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class CharacterAnimationHandler : MonoBehaviour
{
    private NavMeshAgent mNavMeshAgent;

    const string cDefaultIdle = "Idle";
    const string cDefaultWalk = "Walk";
    readonly string[] cInteractionVariants = new string[] { "Interaction1", "Interaction2", "Interaction3" };

    [SerializeField] private Animator _DefaultAnimator;

    //We switch character rig through meshes enabling/disabling so we need this that returns the curretn animator
    private Animator mActiveAnimator;
    private string mCurrentIdleAnim;
    private string mCurrentWalkAnim;
    private string mCurrentInteractionAnim;
    private bool mIsInteracting;
    private bool mShouldRotate;
    private Quaternion mNeededRotation;

    //This is a hack since we are changing animators, iterating through the list of string and checking if the animator contains each variant is costly, 
    //this number holds the variants count every time we change animators
    int mInteractionVariants;

    public bool Pause { get; set; } = false;

    // Start is called before the first frame update
    void Start()
    {
        if (mActiveAnimator == null)
        {
            mActiveAnimator = _DefaultAnimator;
        }

        mNavMeshAgent = GetComponent<NavMeshAgent>();
        mCurrentIdleAnim = cDefaultIdle;
        mCurrentWalkAnim = cDefaultWalk;

        SetNumberOfIteractionVariants();
    }

    // Update is called once per frame
    void Update()
    {
        if (Pause)
        {
            return;
        }

        if (mNavMeshAgent.velocity.magnitude < 0.05f)
        {
            mActiveAnimator.SetBool(mCurrentWalkAnim, false);
            mActiveAnimator.SetBool(mCurrentIdleAnim, true);
        }
        else
        {
            mActiveAnimator.SetBool(mCurrentWalkAnim, true);
            mActiveAnimator.SetBool(mCurrentIdleAnim, false);
        }

        if (mShouldRotate)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, mNeededRotation, Time.deltaTime * 2);
        }
    }

    public void StartSpecialWalkAnim(string animName)
    {
        mActiveAnimator.SetBool(mCurrentWalkAnim, false);
        mCurrentWalkAnim = animName;
    }

    public void EndSpecialWalkAnim(string animName)
    {
        mActiveAnimator.SetBool(mCurrentWalkAnim, false);
        mCurrentWalkAnim = cDefaultWalk;
    }

    /*Called when the player interacts with an NPC, we play the anim and stop player movement, enable rotation towards the NPC */
    public void StartNpcInteraction(Transform npcTransform, RealmsEventsManager.InteractionPoints character)
    {
        if (mIsInteracting)
        {
            return;
        }

        mIsInteracting = true;
        mNavMeshAgent.destination = transform.position;
        mNavMeshAgent.isStopped = true;

        //Stop player movement
        CalletorSingleton<PlayerGlobals>.Get.MoveHandler.DisableMovement();

        //Rotate towards NPC
        mNeededRotation = Quaternion.LookRotation(npcTransform.position - transform.position);
        mShouldRotate = true;
        mNeededRotation.x = 0;
        mNeededRotation.z = 0;

        if (character == RealmsEventsManager.InteractionPoints.Gaston)
        {
            mCurrentInteractionAnim = cInteractionVariants[1];
        }
        else
        {
            mCurrentInteractionAnim = cInteractionVariants[2];
        }

        mActiveAnimator.SetBool(mCurrentInteractionAnim, true);
    }

    public void EndNpcInteraction()
    {
        CalletorSingleton<PlayerGlobals>.Get.MoveHandler.EnableMovement();
        mShouldRotate = false;
        mNavMeshAgent.isStopped = false;
        mActiveAnimator.SetBool(mCurrentInteractionAnim, false);
        mIsInteracting = false;
    }

    public void SetAnimator(Animator animator)
    {
        mActiveAnimator = animator;
        SetNumberOfIteractionVariants();
    }

    private void SetNumberOfIteractionVariants()
    {
        mInteractionVariants = 0;
        foreach (string variant in cInteractionVariants)
        {
            if (mActiveAnimator.ContainsParameter(variant))
            {
                ++mInteractionVariants;
            }
        }
    }
}
