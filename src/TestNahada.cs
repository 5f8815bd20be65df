/*
 * Test script: mouse follow on a Spine skeleton. Start plays "animation3" once; its Complete
 * callback sets complete, and only then does Update act. Each later frame, when a target object is
 * set, it moves that object to the mouse, converts the mouse into skeleton space, and swaps the
 * facing loop. It then writes the point into the "target6" bone.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class TestNahada : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;
    Spine.AnimationState spineAnimationState;
    Spine.Skeleton skeleton;
    public Vector2 mouse;

    public Vector2 skeltonMouse;
    public GameObject target;
    Bone follow;
    public Camera main;
    bool complete;

    // Start is called before the first frame update
    void Start()
    {

        skeletonAnimation = GetComponent<SkeletonAnimation>();

        TrackEntry intro = skeletonAnimation.AnimationState.SetAnimation(0, "animation3", false);
        intro.MixTime = 0;
        intro.Complete += TestNahada_Complete;
        // The right-facing loop follows the intro, as right starts true.
        skeletonAnimation.AnimationState.AddAnimation(0, "animation", true, 0f);

        skeleton = skeletonAnimation.skeleton;
        follow = skeleton.FindBone("target6");

        // Logs the skeleton's horizontal scale at start.
        Debug.Log(skeletonAnimation.skeleton.ScaleX);
    }

    private void TestNahada_Complete(TrackEntry trackEntry)
    {
        complete = true;
        Debug.Log("complete");
    }

    bool right = true;

    // Update is called once per frame
    void Update()
    {

        mouse = main.ScreenToWorldPoint(Input.mousePosition);
        // Without a target object nothing is updated, not even the bone.
        if (target != null)
        {
            if (complete)
            {
                target.transform.position = mouse;
                Vector3 vector = skeletonAnimation.transform.InverseTransformPoint(mouse);

                // Switches need local x beyond ±0.5. Example: x 0.3 keeps the current loop, and x
                // -0.7 while facing right switches to "animation2".
                if (vector.x > 0.5f)
                {
                    if (!right)
                    {
                        skeletonAnimation.AnimationState.SetAnimation(0, "animation", true);

                        right = true;
                    }
                }
                if (vector.x < -0.5f)
                {
                    if (right)
                    {
                        skeletonAnimation.AnimationState.SetAnimation(0, "animation2", true);

                        right = false;
                    }
                }
                skeltonMouse = vector;
                // The skeleton-space mouse point becomes the bone's local position.
                follow.SetLocalPosition(vector);
            }
        }
    }
}
