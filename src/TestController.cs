using UnityEngine;

public class TestController : MonoBehaviour
{
    public HingeJoint2D mainJoint;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Holding Space spins the joint motor one way, otherwise the opposite; torque is huge so
        // speed always wins.
        if (Input.GetKey(KeyCode.Space))
        {
            mainJoint.motor = new JointMotor2D { maxMotorTorque = 1000000, motorSpeed = 200 };

        }
        else
        {
            mainJoint.motor = new JointMotor2D { maxMotorTorque = 1000000, motorSpeed = -200 };
        }
    }
}
