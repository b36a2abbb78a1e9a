using UnityEngine;

/// <summary>
/// Promote game.
/// </summary>
public class PromoteGame : MonoBehaviour {
	/// <summary>
	/// Info of the game
	/// </summary>
	public int gameID;

	/// <summary>
	/// Info about game to promote
	/// </summary>
	public GameInfo[] games = new GameInfo[] {
		new GameInfo("com.bravivio.bomber", "YOUR_IOS_APP_ID")
	};

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// gameID must be a valid index into games. The install check uses only the Android package
		// name and hides the promotion if that app is present.
		bool installed = CUtils.IsAppInstalled(games[gameID].androidPackageName);
		if (installed) {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Promote this instance.
	/// </summary>
	public void Promote() {
		// The event is logged before the store opens, with a value of 0.
		GoogleAnalyticsV3.instance.LogEvent("Promotion", "Map promotion", games[gameID].androidPackageName, 0);
		CUtils.OpenStore(games[gameID].androidPackageName);
	}

	/// <summary>
	/// Game info.
	/// </summary>
	public class GameInfo {
		/// <summary>
		/// The android package name.
		/// </summary>
		public string androidPackageName;
		/// <summary>
		/// The ios I.
		/// </summary>
		public string iosID;

		/// <summary>
		/// Initializes a new instance of the <see cref="PromoteGame+GameInfo"/> class.
		/// </summary>
		/// <param name="androidPackageName">Android package name.</param>
		/// <param name="iosID">Ios I.</param>
		public GameInfo(string androidPackageName, string iosID) {
			this.androidPackageName = androidPackageName;
			this.iosID = iosID;
		}
	}
}
