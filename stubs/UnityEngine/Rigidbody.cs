// Stand-in for UnityEngine.Rigidbody (Unity 4): a plain body moved by its velocity on each fixed step.
namespace UnityEngine
{
	/// Velocity and spin integrated on the fixed step; kinematic bodies are left to the scripts.
	public sealed class Rigidbody : Component
	{
		private const float kMaxAngularVelocity = 7;

		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		public void AddForce(Vector3 inForce, ForceMode inMode = ForceMode.Force)
		{
			if (isKinematic)
			{
				return;
			}
			float scale = inMode == ForceMode.Force || inMode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
			if (inMode == ForceMode.Force || inMode == ForceMode.Impulse)
			{
				scale /= mass;
			}
			velocity = velocity + inForce * scale;
		}

		/// Spins the body about its own axes; the torque acts as on a unit inertia.
		public void AddRelativeTorque(Vector3 inTorque, ForceMode inMode = ForceMode.Force)
		{
			if (!isKinematic)
			{
				angularVelocity = angularVelocity + transform.rotation * inTorque * (Time.fixedDeltaTime / mass);
			}
		}

		internal void Step(float inDeltaTime)
		{
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity = velocity + Physics.gravity * inDeltaTime;
			}
			if (angularVelocity.magnitude > kMaxAngularVelocity)
			{
				angularVelocity = angularVelocity.normalized * kMaxAngularVelocity;
			}
			transform.position = transform.position + velocity * inDeltaTime;
			transform.rotation = Quaternion.Euler(angularVelocity * (inDeltaTime * Mathf.Rad2Deg)) * transform.rotation;
		}
	}
}
