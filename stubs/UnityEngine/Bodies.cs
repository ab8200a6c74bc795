// Stand-in for Unity's physics bodies (UnityEngine.Rigidbody, Joint, FixedJoint). There is no physics simulation:
// a body keeps whether it is kinematic and a joint keeps the body it is tied to; nothing moves by itself.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class FixedJoint : Joint
    {
    }
}
