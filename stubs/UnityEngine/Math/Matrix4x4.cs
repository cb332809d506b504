// Stand-in for Unity's Matrix4x4: a transform matrix (column vectors, as Unity's) kept as the transposed System.Numerics matrix.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		private N.Matrix4x4 transposed;

		private Matrix4x4(N.Matrix4x4 transposed)
		{
			this.transposed = transposed;
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4(N.Matrix4x4.CreateScale(s.x, s.y, s.z)
				* N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w))
				* N.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z));
		}

		public Matrix4x4 inverse => N.Matrix4x4.Invert(transposed, out N.Matrix4x4 r) ? new Matrix4x4(r) : new Matrix4x4(new N.Matrix4x4());

		public Vector3 MultiplyPoint(Vector3 point)
		{
			N.Vector4 v = N.Vector4.Transform(new N.Vector4(point.x, point.y, point.z, 1f), transposed);
			return new Vector3(v.X / v.W, v.Y / v.W, v.Z / v.W);
		}
	}
}
