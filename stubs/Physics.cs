// Stand-in for the engine: bodies and wheels keep what they are given and move nothing; the host
// sends the collision and trigger events.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force, Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        Vector3 stepForce;
        int forceStep;

        /// <summary>
        /// The mode is ignored and no body moves: forces only add up for the current physics step,
        /// unlike Unity, which changes the body's velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (forceStep != Engine.physicsStep)
            {
                forceStep = Engine.physicsStep;
                stepForce = Vector3.zero;
            }
            stepForce += force;
        }

        // Host side: the force added in the last physics step.
        public Vector3 force { get { return forceStep == Engine.physicsStep ? stepForce : Vector3.zero; } }
    }

    public class Collider : Component
    {
        // Host side: the box centred on the transform that rays can cross.
        public Vector3 size;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip;
        public float asymptoteSlip;
        public float stiffness;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        /// <summary>
        /// This can be set here, while Unity's rpm is read-only and comes from the simulation.
        /// </summary>
        public float rpm;
        public WheelFrictionCurve sidewaysFriction;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest collider whose box the ray enters within the distance; a box that holds
        // the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            // Every collider is a box of its own size, turned with its transform but not scaled,
            // unlike Unity's colliders, which scale with the object.
            foreach (GameObject g in Engine.scene)
            {
                if (g.destroyed || !g.activeInHierarchy) { continue; }
                foreach (Collider c in g.components.OfType<Collider>())
                {
                    Quaternion inverse = Quaternion.Inverse(c.transform.rotation);
                    Vector3 o = inverse * (origin - c.transform.position);
                    Vector3 d = inverse * dir;
                    if (Enter(o, d, c.size / 2, out float t) && t <= maxDistance && (!found || t < hitInfo.distance))
                    {
                        found = true;
                        hitInfo.collider = c;
                        hitInfo.distance = t;
                    }
                }
            }
            return found;
        }

        static bool Enter(Vector3 o, Vector3 d, Vector3 half, out float enter)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(ds[i]) < 1e-9f)
                {
                    if (System.Math.Abs(os[i]) > hs[i]) { enter = 0; return false; }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            enter = near;
            return near <= far && near >= 0;
        }
    }
}
