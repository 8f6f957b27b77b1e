// Stand-in for the Unity engine: joints (Joint, HingeJoint, ConfigurableJoint, JointSpring,
// ConfigurableJointMotion). No joint solving: an unbroken joint holds its body rigidly in place (or
// to connectedBody); it breaks when holding the body would take more than breakForce.
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;

		internal bool m_broken;
		internal bool m_hasOffset;
		internal Vector3 m_offsetPosition;
		internal Quaternion m_offsetRotation;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public class HingeJoint : Joint
	{
		public JointSpring spring { get; set; }
		public bool useSpring { get; set; }
	}

	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Limited = 1,
		Free = 2
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
	}
}
