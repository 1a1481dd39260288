// Stand-in for the Unity engine's Vector3 and Quaternion: the math the scripts in src/ and the
// stand-in's Transform call, nothing more.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public float magnitude => MathF.Sqrt(Dot(this, this));

		public void Normalize() => this = magnitude > 1e-5f ? this / magnitude : new Vector3(0, 0, 0);

		// Degrees between the two; 0 when either is zero.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float lengths = from.magnitude * to.magnitude;
			if (lengths == 0) return 0;
			return MathF.Acos(Math.Clamp(Dot(from, to) / lengths, -1, 1)) * 180 / MathF.PI;
		}

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		// Turns point by this rotation.
		public static Vector3 operator *(Quaternion q, Vector3 point)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			return u * (2 * Vector3.Dot(u, point)) + point * (q.w * q.w - Vector3.Dot(u, u)) + Vector3.Cross(u, point) * (2 * q.w);
		}

		// Degrees about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

		// Forward along direction, no roll: a turn about x (pitch), then about y (yaw).
		public static Quaternion LookRotation(Vector3 direction)
		{
			// This stub takes no up vector and always keeps world up, where Unity's LookRotation
			// also accepts an upwards argument.
			direction.Normalize();
			return Euler(-MathF.Asin(Math.Clamp(direction.y, -1, 1)) * 180 / MathF.PI, MathF.Atan2(direction.x, direction.z) * 180 / MathF.PI, 0);
		}

		static Quaternion Axis(float x, float y, float z, float degrees)
		{
			float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
			return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
		}
	}
}
