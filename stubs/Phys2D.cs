// Stand-in for the Phys2D extensions (joint values, the rope line) and for the Vehicle2D that PlayerCarController drives.
using System.Collections.Generic;
using UnityEngine;

namespace Thinksquirrel.Phys2D
{
    public class WheelJoint2DExt : MonoBehaviour
    {
        public JointMotor2D motor;
        public bool useMotor;
        public Rigidbody2D connectedBody;
    }

    public class DistanceJoint2DExt : MonoBehaviour
    {
        public Rigidbody2D connectedBody;
        public float distance;
    }
}

namespace Thinksquirrel.Phys2DExamples
{
    public class LineRendererTransforms : MonoBehaviour
    {
        public List<Transform> m_Transforms = new List<Transform>();
        public LineRenderer m_LineRenderer;

        void LateUpdate()
        {
            m_LineRenderer.SetVertexCount(m_Transforms.Count);
            for (int i = 0; i < m_Transforms.Count; i++) m_LineRenderer.SetPosition(i, m_Transforms[i].position);
        }
    }
}

public class Vehicle2D : MonoBehaviour
{
    public Thinksquirrel.Phys2D.WheelJoint2DExt[] wheels = new Thinksquirrel.Phys2D.WheelJoint2DExt[0];
    public float motorSpeed = 500f;
    public float tiltTorque = 10f;

    public void SetTorque(int direction)
    {
        foreach (Thinksquirrel.Phys2D.WheelJoint2DExt w in wheels)
        {
            JointMotor2D m = w.motor;
            m.motorSpeed = direction * motorSpeed;
            w.motor = m;
            w.useMotor = direction != 0;
        }
    }

    public void SetTilt(int direction) { rigidbody2D.AddTorque(direction * tiltTorque); }
}
