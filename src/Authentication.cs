/*
 * Keeps the signed-in player's name, id and state as static values. LoadAuthTokensFromDisk can
 * restore them from a JSON file under the persistent data path. DoLogin posts credentials to the
 * login endpoint as a coroutine, which is meant to be driven by CoroutineRunner or another
 * MonoBehaviour. A successful DoLogin stores the player and saves the file. Logout deletes that
 * file.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class Authentication {

	private const string URL = "https://login.game-auth.example/login";
	private const string SUCCESS = "success";
	private const string FAIL = "fail";

	public static string Username { get; private set; } = "";
	public static Guid? PlayerId { get; private set; } = null;
	/// <summary>
	/// This is set only on a network or HTTP error, or when the server reports the fail status.
	/// Otherwise it keeps any earlier message.
	/// </summary>
	public static string FailMessage = null;
	public static AuthState State { get; private set; } = AuthState.None;

	private static string LOGIN_FILE_PATH => Path.Combine(Application.persistentDataPath, "auth");
	private static string LOGIN_FILE => Path.Combine(LOGIN_FILE_PATH, "info.dat");

	public static bool IsAuthenticated => State == AuthState.Success;

	[Serializable]
	public class AuthData {
		public string PlayerUsername;
		public string PlayerId;

		public string SessionToken;
		public string RefreshToken;
	}

	public static void LoadAuthTokensFromDisk() {
		if (File.Exists(@LOGIN_FILE)) {
			string infoJson = File.ReadAllText(@LOGIN_FILE);
			AuthData data = JsonUtility.FromJson<AuthData>(infoJson);

			// The stored user is restored only if the JSON parsed, the id differs from
			// Guid.Empty's string form, and the username is not blank. An id that is not a valid
			// GUID makes Guid.Parse throw.
			if (data != null && data.PlayerId != Guid.Empty.ToString() && !string.IsNullOrWhiteSpace(data.PlayerUsername)) {
				PlayerId = Guid.Parse(data.PlayerId);
				Username = data.PlayerUsername;
				State = AuthState.Success;
			}
		}
	}

	public static void SaveAuthTokensToDisk(AuthData data) {
		// The auth directory is created on first save, so File.WriteAllText has a folder to write
		// into.
		if (!Directory.Exists(LOGIN_FILE_PATH)) {
			Directory.CreateDirectory(LOGIN_FILE_PATH);
		}
		
		string infoJson = JsonUtility.ToJson(data);
		File.WriteAllText(LOGIN_FILE, infoJson);
	}

	public static void Logout() {
		if (File.Exists(LOGIN_FILE)) {
			State = AuthState.None;
			Username = "";
			PlayerId = null;

			File.Delete(LOGIN_FILE);
		}
	}
	

	[Serializable]
	public class Credentials {

		public string username;
		public string password;

		public Credentials() { }

		public Credentials(string username, string password) {
			this.username = username;
			this.password = password;
		}
	}

	public static void Login(string username, string password) {
		Login(new Credentials(username, password));
	}

	/// <summary>
	/// This overload contacts no server. It sets the state to Success with a freshly generated
	/// player id and persists that identity. No tokens are written.
	/// </summary>
	public static void Login(Credentials credentials) {
		State = AuthState.Connecting;
		Username = credentials.username;
		PlayerId = Guid.NewGuid();
		State = AuthState.Success;
		
		SaveAuthTokensToDisk(new AuthData {
			PlayerUsername = Username,
			PlayerId = PlayerId.Value.ToString()
		});
	}

	public static IEnumerator DoLogin(Credentials credentials) {
		using (UnityWebRequest www = new UnityWebRequest(URL)) {
			// This lowercases the caller's Credentials object in place before serialising it. The
			// stored Username is therefore the lowercased name.
			credentials.username = credentials.username.ToLower();
			string credsJson = JsonUtility.ToJson(credentials);
			// The JSON body is encoded as ASCII, so any non-ASCII character in the username or
			// password is not sent as typed.
			www.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.ASCII.GetBytes(credsJson));
			www.method = "POST";
			www.downloadHandler = new DownloadHandlerBuffer();
			www.SetRequestHeader("Content-Type", "application/json");

			// The coroutine pauses here until the request completes. The checks below run on a
			// later frame.
			yield return www.SendWebRequest();

			if (www.isNetworkError || www.isHttpError) {
				State = AuthState.Error;
				FailMessage = www.error;
			} else {
				Response response = JsonUtility.FromJson<Response>(www.downloadHandler.text);

				// Only the exact status "success" logs in. The returned uuid string is parsed into
				// PlayerId, and the username and id are written to disk.
				if (string.Equals(response.status, SUCCESS)) {
					Username = credentials.username;
					PlayerId = new Guid(response.data.uuid);
					State = AuthState.Success;

					SaveAuthTokensToDisk(new AuthData {
						PlayerUsername = Username,
						PlayerId = PlayerId.Value.ToString()
					});
				} else {
					if (string.Equals(response.status, FAIL)) {
						FailMessage = response.message;
					}

					State = AuthState.Fail;
				}
			}

			// Any outcome other than success clears the user. Error and fail results therefore
			// never leave a half-set identity.
			if (State != AuthState.Success) {
				Username = "";
				PlayerId = null;
			}
		}
	}

	[Serializable]
	public class Response {
		public string status;
		public string message;
		public ResponseData data;
	}

	[Serializable]
	public class ResponseData {
		public string uuid;
	}

	public class CoroutineRunner : MonoBehaviour {
		/// <summary>
		/// Creates a throwaway GameObject that survives scene loads and runs the coroutine on it.
		/// The object is destroyed once the coroutine finishes.
		/// </summary>
		public static void RunCoroutine(IEnumerator coroutine) {
			var go = new GameObject("runner");
			DontDestroyOnLoad(go);
			var runner = go.AddComponent<CoroutineRunner>();
			runner.StartCoroutine(runner.MonitorRunning(coroutine));
		}

		IEnumerator MonitorRunning(IEnumerator coroutine) {
			// The wrapped coroutine is stepped by hand, and each value it yields is yielded again.
			// Unity therefore waits on the same requests and instructions as the original.
			while (coroutine.MoveNext()) {
				yield return coroutine.Current;
			}

			Destroy(gameObject);
		}
	}

	public enum AuthState {
		None,
		Connecting,
		Error,
		Fail,
		Success,
	}
}
