// Stand-in for the Unity engine (UnityEngine), not the engine itself: nothing is drawn or heard;
// sprites, cameras and particles only hold their settings, and a sound prints its clip's name.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public int sortingOrder;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		/// <summary>Particles are not drawn here.</summary>
		public void Emit(int count)
		{
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>Reads the length from a WAV file's header: the data's size over its byte rate.</summary>
		internal override void Read(byte[] data)
		{
			var byteRate = 0;
			for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
			{
				var chunk = Encoding.ASCII.GetString(data, at, 4);
				if (chunk == "fmt ")
				{
					byteRate = BitConverter.ToInt32(data, at + 16);
				}
				else if (chunk == "data")
				{
					length = (float)BitConverter.ToInt32(data, at + 4) / byteRate;
					return;
				}
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;
		float endsAt;

		/// <summary>Prints the clip's name; the source plays for the clip's length, or until Stop when it loops.</summary>
		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			Console.WriteLine("sound: " + clip.name);
			playing = true;
			endsAt = Time.time + clip.length;
		}

		public void Stop() { playing = false; }

		public bool isPlaying { get { return playing && (loop || Time.time < endsAt); } }
	}

	public class AudioListener : Behaviour
	{
	}

	public static class Resources
	{
		/// <summary>The asset in the file at that path under Resources/ beside the program, or null when there is none.</summary>
		public static T Load<T>(string path) where T : Object
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var name = Path.GetFileName(path);
			var files = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*") : new string[0];
			if (files.Length == 0)
			{
				return null;
			}
			var asset = Activator.CreateInstance<T>();
			asset.name = name;
			asset.Read(File.ReadAllBytes(files[0]));
			return asset;
		}
	}
}
