/*
 * Aims a Spine arm at a world point. Start plays "animation3" once, then queues a facing loop; on
 * completion it sets ready, makes the "道具" slot fully transparent, and shows the Hander drawn to
 * the target bone. Setbone works only after that point. It converts inputPos into skeleton space,
 * switches the facing loop, moves the "target6" bone and redraws the Hander from the hand bone.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkeletonMode : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;
    Spine.AnimationState spineAnimationState;
    Spine.Skeleton skeleton;
    [Header("输入坐标（world）")]
    public Vector2 inputPos;
    [Header("骨骼相对坐标")]
    public Vector2 skeltonMouse;
    public bool defaultFacingRight;
    bool faceRight;


    Bone target;
    Bone hand;
    Slot stick;
    public bool ready;
    public Hander hander;
    // Start is called before the first frame update
    void Start()
    {
        inputPos = transform.position;
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeleton = skeletonAnimation.skeleton;
        target = skeleton.FindBone("target6");
        hand = skeleton.FindBone("bone10");
        stick = skeleton.FindSlot("道具");
        hander.gameObject.SetActive(false);
        if (defaultFacingRight)
        {
            faceRight = true;
        }
        else
        {
            faceRight = false;
        }
        // Until input arrives, the Hander points at the target bone's world position rather than
        // at inputPos.
        skeletonAnimation.AnimationState.SetAnimation(0, "animation3", false).Complete += (a) =>
        {
            ready = true;
            stick.SetColor(new Color(0, 0, 0, 0));
            hander.gameObject.SetActive(true);
            SetHander(target.GetWorldPosition(transform));
        };
        if (defaultFacingRight)
        {
            skeletonAnimation.AnimationState.AddAnimation(0, "animation", true, 0f).MixDuration = 0.2f;
            faceRight = true;
        }
        else
        {
            skeletonAnimation.AnimationState.AddAnimation(0, "animation2", true, 0f).MixDuration = 0.2f;
            faceRight = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(inputPos, 0.5f);

    }

    public void Setbone()
    {
        if (ready)
        {
            // A dead zone of ±0.1 on local x stops the facing from flickering. Example: x 0.05
            // leaves the facing unchanged, and x -0.2 switches to "animation2".
            Vector3 vector = skeletonAnimation.transform.InverseTransformPoint(inputPos);
            if (vector.x > 0.1f && !faceRight)
            {

                skeletonAnimation.AnimationState.SetAnimation(0, "animation", true).MixDuration = 0.1f;
                faceRight = true;
            }
            if (vector.x < -0.1f && faceRight)
            {

                skeletonAnimation.AnimationState.SetAnimation(0, "animation2", true).MixDuration = 0.1f;
                faceRight = false;
            }
            skeltonMouse = vector;
            // The skeleton-space point is written as the target bone's local position.
            target.SetLocalPosition(vector);
            SetHander();
        }
    }

    

    void SetHander()
    {
        SetHander(inputPos);
    }

    void SetHander(Vector2 vector2)
    {
        Vector3 pos = hand.GetWorldPosition(transform);
        hander.SetPoint(pos, vector2);
    }


}
