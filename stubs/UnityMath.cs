// Stand-in for Unity's vector and rotation math (not Unity itself): the members the scripts call, in Unity's
// conventions (degrees; Euler angles turn about Z, then X, then Y), worked out with System.Numerics.
using System;
using N = System.Numerics;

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

		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");

		/// <summary>Turns current toward target by at most maxRadiansDelta, and its length by at most maxMagnitudeDelta.</summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			N.Vector3 from = N.Vector3.Normalize(current), to = N.Vector3.Normalize(target);
			float angle = MathF.Acos(Math.Clamp(N.Vector3.Dot(from, to), -1, 1));
			N.Vector3 direction = angle <= maxRadiansDelta ? to
				: (from * MathF.Sin(angle - maxRadiansDelta) + to * MathF.Sin(maxRadiansDelta)) / MathF.Sin(angle);
			float length = ((N.Vector3)current).Length(), lengthChange = ((N.Vector3)target).Length() - length;
			return direction * (length + Math.Clamp(lengthChange, -maxMagnitudeDelta, maxMagnitudeDelta));
		}
	}

	public struct Quaternion
	{
		const float Radians = MathF.PI / 180;
		readonly N.Quaternion value;

		Quaternion(N.Quaternion value) => this.value = value;

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation.value));

		/// <summary>Looks along forward with the world's up: a pitch and a yaw, never a roll.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = N.Vector3.Normalize(forward);
			return Euler(-MathF.Asin(f.Y) / Radians, MathF.Atan2(f.X, f.Z) / Radians, 0);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
		public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.value);

		/// <summary>The angles that Euler turns back into this rotation, each in [0, 360).</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, up = this * new Vector3(0, 1, 0), right = this * new Vector3(1, 0, 0);
				float x = MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z));
				// Looking straight up or down, yaw and roll are one turn: Unity gives it all to the yaw.
				bool upOrDown = MathF.Abs(f.y) > 0.9999f;
				float y = upOrDown ? MathF.Atan2(-right.z, right.x) : MathF.Atan2(f.x, f.z);
				float z = upOrDown ? 0 : MathF.Atan2(right.y, up.y);
				return new Vector3(Wrap(x / Radians), Wrap(y / Radians), Wrap(z / Radians));
			}
		}

		static float Wrap(float degrees) => Mathf.Repeat360(MathF.Round(degrees, 3));
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		/// <summary>Lerps the short way round, so 350 to 10 passes 0.</summary>
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat360(b - a);
			return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
		}

		internal static float Repeat360(float degrees) => (degrees % 360 + 360) % 360;
	}
}
