/*
 * Moves a hammer head (target) toward the input point, within maxLenth of the body, and pushes the
 * body when the head touches colliders. SetInput enables the FixedUpdate loop on first input. Move
 * plans the head step, adjusts the body's drag, then moves or pushes the head. It finally hands
 * the body's goal to MovePositionByForce.
 */
using UnityEngine;

public class HammerMovement : MonoBehaviour
{
    public Rigidbody2D body;
    public Rigidbody2D target;
    public float maxLenth;
    public float minLenth;
    public Vector2 inputPos;
    Vector2 inputPosPrevious;
    public ContactFilter2D filter2D;
    public ContactFilter2D filter2DAll;
    public int count1;
    [Range(1f,100f)]
    public float tatgetMaxSpeed;
    [Range(3f,100f)]
    public float bodyMaxSppeed;
    [Range(1f,100f)]
    public float mouseSlow;
    public bool activehammer;

    private void FixedUpdate()
    {
        if (activehammer)
        {
            Move();
        }
    }

    private void OnDrawGizmos()
    {
        // Draws the head's reach around the body in the editor.
        Gizmos.DrawWireSphere(body.position, maxLenth);
    }

    public void SetInput(Vector2 pos)
    {
        if (!activehammer)
        {
            activehammer = true;
        }
        // The previous input is kept so that Move can measure how far the input moved in one step.
        inputPosPrevious = inputPos;
        inputPos = pos;
    }

    void Move()
    {
        Vector2 bodyPos = body.position;
        Vector2 targetPos = target.position;
        Vector2 offsetInput = inputPos - bodyPos;
        Vector2 offsetInputPosition = inputPos - inputPosPrevious; 
        if(offsetInput.magnitude > maxLenth )
        {
            offsetInput = offsetInput.normalized * maxLenth;
        }
        // posTobe is the head's goal; the head moves halfway toward it, capped per step. Example:
        // speed 20 with a 0.02 s step allows 0.4 units.
        Vector2 posTobe = offsetInput + bodyPos;
        Vector2 posTobeLerp = Vector2.Lerp(targetPos, posTobe, 0.5f);
        Vector2 lerpOffset = posTobeLerp - targetPos;
        if (lerpOffset.magnitude > tatgetMaxSpeed * Time.fixedDeltaTime)
        {
            posTobeLerp = targetPos + lerpOffset.normalized * tatgetMaxSpeed * Time.fixedDeltaTime;
        }
        Collider2D[] results = new Collider2D[5];
        int contactCount = target.OverlapCollider(filter2D, results);
        count1 = contactCount;
        Vector2 posOffset = posTobe - targetPos;
        if(posOffset.magnitude < 0.2f)
        {
            // Near the goal the cap is replaced. Example: a distance of 0.15 gives t ≈ 0.71, while
            // distances under 0.105 give t = 0, so the head stays put.
            float t = posOffset.magnitude / 0.21f;
            if(t < 0.5f)
            {
                t = 0;
            }
            posTobeLerp = Vector2.Lerp(targetPos, posTobe, t);
        }
        if(posOffset.magnitude < 0.1f && contactCount > 0 && offsetInputPosition.magnitude < mouseSlow * Time.fixedDeltaTime)
        {
            // Drag rises only when the head is touching, very close to its goal and the input is
            // nearly still. Example: a distance of 0 gives 11.8 and 0.09 gives 2.8.
            body.drag = 0.8f + (0.11f - posOffset.magnitude) * 100f;
        }
        else
        {
            body.drag = 0.8f ;
        }
        Vector2 posTobeBetter;
        // The body's goal is the head position mirrored by the input offset, so the body climbs
        // toward the side opposite the input.
        posTobeBetter = targetPos - offsetInput;
        if (contactCount > 0)
        {
            Vector2 pos = results[0].ClosestPoint(targetPos);
            // While in contact, the head is pressed toward the closest point of the first overlap,
            // and the body's speed is capped.
            target.AddForce((pos - targetPos).normalized * 50 );
            if(body.velocity.magnitude > bodyMaxSppeed)
            {
                body.velocity = body.velocity.normalized * bodyMaxSppeed;
            }
            
            if ((posTobeBetter - body.position).magnitude < 0.2f)
            {
                target.AddForce((posTobeLerp - target.position).normalized * 200);
            }
            else
            {
                target.MovePosition(posTobeLerp);
            }
            
        }
        else
        {

            target.MovePosition(posTobeLerp);
        
        }

        Collider2D[] results1 = new Collider2D[] { new Collider2D(), new Collider2D() };
        int contactCount2 = target.OverlapCollider(filter2DAll, results1);
        if (contactCount2 > 0)
        {
            MovePositionByForce(body, posTobeBetter, 400f, 180f, 10);
        }

    }


    /// <summary>
    /// Pulls the body toward to with a force scaled by the head-to-input distance / 4, kept between
    /// minForce/maxForce and 1. Example: 400 and 180 with a distance of 2 give 0.5, so the pull is
    /// 200. Damping is added twice when the next step would overshoot, and the body snaps into
    /// place when both its speed and its offset are under 0.2.
    /// </summary>
    void MovePositionByForce(Rigidbody2D rigidbody2, Vector2 to, float maxForce, float minForce, float resistance)
    {
        Vector2 force = Vector2.zero;
        Vector2 pos = rigidbody2.position;
        Vector2 vec = rigidbody2.velocity;
        Vector2 offset = to - pos;
        Vector2 resistForce = -vec * resistance;
        // Nonzero damping below 1 is raised to 1, while zero velocity stays zero.
        if(resistForce.magnitude < 1)
        {
            resistForce = resistForce.normalized * 1;
        }
        float forceLength = (inputPos - target.position).magnitude/4;
        if (forceLength > 1)
        {
            forceLength = 1;
        }
        float minForceLength = minForce / maxForce;
        if(forceLength < minForceLength)
        {
            forceLength = minForceLength;
        }
        Vector2 posforce = maxForce * forceLength * offset.normalized;

        Vector2 nextPos = pos + vec * Time.fixedDeltaTime;
        
        Vector2 newOffset = to - nextPos;
        if (Vector2.Dot(offset.normalized, newOffset.normalized) < 0)
        {
            posforce += resistForce;
        }
        force = posforce + resistForce;
        if(vec.magnitude < 0.2f && offset.magnitude < 0.2f)
        {
            rigidbody2.MovePosition(to);
            return;
        }
        rigidbody2.AddForce(force);
    }

}
