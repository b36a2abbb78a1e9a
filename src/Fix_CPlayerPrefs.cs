/*
 * A one-time migration step. If the older "facebook_friends_avatar_urls" key exists and the flag
 * is not set, it reads the stored Facebook data through CPlayerPrefs into FaceController's static
 * fields, plus one score string for each '|'-separated entry in the friend levels. It then sets
 * the flag, so the step never runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fix_CPlayerPrefs : MonoBehaviour {
    public bool is001Fixed
    {
        get
        {
            // GetInt returns 0 for a missing key, so the flag reads false until it is written.
            return PlayerPrefs.GetInt("is001Fixed") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("is001Fixed", value?1:0);
        }
    }

	void Start () {
        if (PlayerPrefs.HasKey("facebook_friends_avatar_urls") && !is001Fixed)
        {
            FaceController.friendAvatarUrls = CPlayerPrefs.GetString("facebook_friends_avatar_urls");
            FaceController.permissions = CPlayerPrefs.GetString("facebook_permissions");
            FaceController.myAvatarUrl = CPlayerPrefs.GetString("facebook_my_avatar_url");
            FaceController.myScores = CPlayerPrefs.GetString("facebook_my_scores");
            string levelsStr = CPlayerPrefs.GetString("facebook_friends_levels");
            FaceController.friendLevels = levelsStr;
            List<string> levels = CUtils.BuildListFromString<string>(levelsStr, '|');
            // The number of friend level entries decides how many per-index score keys are read.
            for (int i = 0; i < levels.Count; i++)
            {
                string friendScore = CPlayerPrefs.GetString("facebook_friends_scores_" + i);
                FaceController.SetFriendScores(i, friendScore);
            }
        }
        is001Fixed = true;
	}
}
