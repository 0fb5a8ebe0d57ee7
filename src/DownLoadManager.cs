using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Fetches users' faces (ids above 6) over HTTP into persistentDataPath and loads saved faces
/// into UITextures.
/// </summary>
public class DownLoadManager : MonoBehaviour {
	private static DownLoadManager _instance;
	public static DownLoadManager Instance {
		get { return _instance; }
	}

	private static readonly HttpClient http = new HttpClient();
	// Finished downloads (path null on failure), handed to the main thread in Update.
	private readonly Queue<KeyValuePair<uint, string>> finished = new Queue<KeyValuePair<uint, string>>();
	private readonly HashSet<uint> pending = new HashSet<uint>();

	void Awake() {
		_instance = this;
	}

	void Update() {
		lock (finished) {
			while (finished.Count > 0) {
				KeyValuePair<uint, string> done = finished.Dequeue();
				pending.Remove(done.Key);
				if (done.Value != null) {
					EventDispatcher.EventDownloadFinish(done.Key, done.Value);
				} else {
					Log.Warning("头像下载失败：" + done.Key);
				}
			}
		}
	}

	/// <summary>
	/// Built-in faces (0..6) need nothing. A saved face is reported at once; otherwise it is
	/// fetched on a background task and reported when saved.
	/// </summary>
	public void StartDownLoadFace(uint userId, ushort faceId) {
		if (faceId <= 6 || pending.Contains(userId)) {
			return;
		}
		string path = Application.persistentDataPath + "/head" + userId + ".jpg";
		pending.Add(userId);
		if (File.Exists(path)) {
			Finish(userId, path);
			return;
		}
		string url = DataManager.Instance.FaceUrl + userId + ".jpg";
		Task.Run(async () => {
			try {
				byte[] data = await http.GetByteArrayAsync(url);
				File.WriteAllBytes(path + ".part", data);
				File.Move(path + ".part", path, true);
				Finish(userId, path);
			} catch (Exception) {
				Finish(userId, null);
			}
		});
	}

	private void Finish(uint userId, string path) {
		lock (finished) {
			finished.Enqueue(new KeyValuePair<uint, string>(userId, path));
		}
	}

	/// <summary>
	/// Waits up to 300 frames for the file, then shows it on the target's UITexture.
	/// </summary>
	public IEnumerator WaitLoad(string path, GameObject target) {
		for (int i = 0; i < 300 && !File.Exists(path); i++) {
			yield return null;
		}
		if (!File.Exists(path) || target == null) {
			yield break;
		}
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(path));
		target.GetComponent<UITexture>().mainTexture = texture;
	}
}
