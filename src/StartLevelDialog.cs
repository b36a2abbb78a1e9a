/*
 * Level preview dialog. SetInfo fills in the title, the earned stars, and the pet and point
 * targets read from the level JSON. It then fills up to three avatar slots with friends who passed
 * the level, highest score first, and places the player's own avatar at its rank. Starting the
 * level saves it as current and closes the dialog; the game scene loads only once the close
 * finishes, signalled by loadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Bravivio;

public class StartLevelDialog : Dialog
{
    public GameObject startBtn;
    public Image star1;
    public Image star2;
    public Image star3;
    public Text pet;
    public Text point;
    public Photo[] avatars;

    private int currentLevel;
    private bool loadLevel;

    protected override void Start()
    {
        base.Start();
        this.loadLevel = false;
    }

    public void SetInfo(int level)
    {
        title.SetText("LEVEL " + level);
        currentLevel = level;
        int numstar = LevelController.GetNumStar(level);
        star1.gameObject.SetActive(numstar >= 1);
        star2.gameObject.SetActive(numstar >= 2);
        star3.gameObject.SetActive(numstar >= 3);
        Utils.LoadLevelJson(level);
        // int.Parse throws if the trimmed JSON value is not an integer.
        int numPet = int.Parse(GameState.LoadedLevelNode["pets"].Value.Trim());
        int numPoint = int.Parse(GameState.LoadedLevelNode["points"].Value.Trim());
        pet.text = "Rescue " + numPet + " pets";
        point.text = "Get " + numPoint + " points";

        List<int> friendPassed = FaceController.GetFriendIndexesPassed(level);
        friendPassed.Sort(delegate(int x, int y)
        {
            int xScore = FaceController.GetFriendScore(x, level);
            int yScore = FaceController.GetFriendScore(y, level);
            return xScore.CompareTo(yScore);
        });
        // The sort is ascending, so reversing it gives friends from highest to lowest score.
        friendPassed.Reverse();
        int myScore = FaceController.GetMyScore(level);
        int index = 0;
        bool isSetMyAvt = false;
        for (int i = 0; i < friendPassed.Count; i++)
        {
            // At most three avatar slots are filled.
            if (index >= 3)
            {
                break;
            }
            int score = FaceController.GetFriendScore(friendPassed[i], level);
            // Friends who beat the player take slots first; once the player's avatar is placed,
            // every remaining friend follows regardless of score.
            if (score > myScore || isSetMyAvt)
            {
                Utils.LoadPhoto(avatars[index], FaceController.GetFriendAvatarUrl(friendPassed[i]));
                index++;

            }
            else if (!isSetMyAvt && index < 3 && myScore > 0)
            {
                Utils.LoadPhoto(avatars[index], FaceController.myAvatarUrl, true);
                isSetMyAvt = true;
                index++;
                // Stepping i back makes the same friend take the next slot. For example, with
                // myScore 50 and friends at 80 and 40, slot 0 gets the friend at 80, slot 1 gets
                // the player, and slot 2 gets the friend at 40.
                i--;
            }
        }
        // This covers the case where every friend outscored the player but fewer than three slots
        // are filled; a player with no score is never shown.
        if (!isSetMyAvt && index < 3 && myScore > 0)
        {
            Utils.LoadPhoto(avatars[index], FaceController.myAvatarUrl);
        }
    }
    public void StartLevel()
    {
        LevelController.SetCurrentLevel(currentLevel);
        Sound.instance.PlayButton(Sound.Button.Default);
        LoadLevel();
    }

    public void LoadLevel()
    {
        Close();
        // The flag is set here and read in OnDialogCompleteClosed, which loads the game scene
        // after the dialog's close completes.
        this.loadLevel = true;
    }

    public override void OnDialogCompleteClosed()
    {
        base.OnDialogCompleteClosed();
        if (loadLevel)
        {
            CUtils.LoadScene((int)Scene.GAME);
        }
    }
}
