using UnityEngine;

namespace Base.Physics
{
	/// <summary>
	/// What CameraSmoothFollow2D follows.
	/// </summary>
	public interface ICameraTarget
	{
		Vector3 position { get; }
		float AvHorizontalSpeed { get; }
		bool OnFloor { get; }
	}
}
