// Stand-in for the Unity engine's small services: Application, Time, Debug, PlayerPrefs, Random, Mathf and the
// Vector3/Quaternion value types.
using System;
using System.Globalization;
using System.IO;
using LitJson;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>A writable folder kept between runs (EngineHost.DataPath).</summary>
		public static string persistentDataPath
		{
			get {
				Directory.CreateDirectory(EngineHost.DataPath);
				return EngineHost.DataPath;
			}
		}

		/// <summary>Replaces the scene with Scenes/&lt;name&gt;.json at the end of this frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.pendingLevel = name;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes each message to standard output and flushes it at once, where Unity sends it to
		/// its console and log file.
		/// </summary>
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
			Console.Out.Flush();
		}
	}

	/// <summary>Integer settings kept in PlayerPrefs.json under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		internal static JsonData prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static JsonData Prefs
		{
			get {
				if (prefs == null) {
					prefs = File.Exists(FilePath) ? JsonMapper.ToObject(File.ReadAllText(FilePath)) : new JsonData();
					prefs.SetJsonType(JsonType.Object);
				}
				return prefs;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Prefs.ContainsKey(key) ? (int)Prefs[key] : defaultValue;
		}

		/// <summary>
		/// Rewrites the whole file on every call, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			File.WriteAllText(FilePath, Prefs.ToJson());
		}
	}

	public static class Random
	{
		static readonly System.Random rnd = new System.Random();

		/// <summary>An int in [min, max).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : rnd.Next(min, max);
		}

		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max)
		{
			return min + (float)rnd.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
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

		/// <summary>Rotation by z, then x, then y degrees.</summary>
		public static Quaternion Euler(Vector3 euler)
		{
			return Axis(euler.y, 0, 1, 0) * Axis(euler.x, 1, 0, 0) * Axis(euler.z, 0, 0, 1);
		}

		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
