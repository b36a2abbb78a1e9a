/*
 * When the scene wakes, enables each booster whose unlock level the player has reached, and shows
 * that booster's guide dialog once, on the exact unlock level. The boosters array is matched by
 * position to BOOSTER_UNLOCKED_LEVEL and GUIDE_MESSAGE, and GetBooster indexes it by booster type,
 * so the array order must follow the Booster type constants. IsBeingUsed lets other code check
 * whether any booster is busy.
 */
using UnityEngine;
using System.Collections;
using Bravivio;

public class BoosterController : MonoBehaviour {

	public Booster[] boosters;
	public static BoosterController instance;

    public GameObject boosterGuide; 

    /// <summary>
    /// Unlock levels indexed by booster position: the first booster unlocks at level 5, the fifth
    /// at level 25.
    /// </summary>
    public static int[] BOOSTER_UNLOCKED_LEVEL = new int[]{ 5, 10, 15, 20, 25 };

    public static string[] GUIDE_MESSAGE = new string[]{
            "You have received a Hammer Booster. Use it to smash a block",
            "You have received a Rocket Booster. Use it to clear a column of blocks",
            "You have received a Bomb Booster. Use it to destroy 3x3 blocks",
            "You have received a Cutter Booster. Use it to unlock all masked blocks",
            "You have received a Color Bomb Booster. Use it to destroy on-screen blocks of the same color"
    };

	void Awake () 
	{
		instance = this;
        int i = 0;
        int currentLevel = LevelController.GetCurrentLevel();
        foreach (Booster booster in boosters)
        {
            booster.SetEnableBooster(currentLevel >= BOOSTER_UNLOCKED_LEVEL[i]);
            // Equality means the guide can only appear on the unlock level itself; Utils keeps it
            // from repeating there.
            if (currentLevel == BOOSTER_UNLOCKED_LEVEL[i] && !Utils.IsShowedBoosterGuide(i))
            {
                ShowGuideDialog(i);
            }
            i++;
        }
	}

    public IEnumerator HideGuide()
    {
        yield return new WaitForSeconds(10);
        boosterGuide.SetActive(false);
    }
 
	public Booster GetBooster(int boosterType)
	{
		// This assumes the array is ordered by type, with no bounds check.
		return boosters[boosterType];
	}

	public bool IsBeingUsed()
	{
		//iterate through boosters to check whether a booster is being used
		foreach (Booster b in boosters)
			if (b.beingUsed) return true;
		return false;
	}

	public void ShowGuideDialog(int index)
	{
        System.Action onOkClick = delegate
        {
            // Only the first two guides show the on-board hint object, which HideGuide switches
            // off after 10 seconds.
            if (index < 2){
                boosterGuide.SetActive(true);
                StartCoroutine(HideGuide());            
            }
        };

        GuideDialog dialog = (GuideDialog)DialogController.instance.GetDialog(DialogType.Guide);
        dialog.SetInfo(GUIDE_MESSAGE[index],index);
        dialog.onOkClick = onOkClick;
        DialogController.instance.ShowDialog(dialog, DialogShow.REPLACE_CURRENT);
        // The guide is marked as shown when the dialog opens, not when OK is clicked.
        Utils.SetShowedBoosterGuide(index);
	}

}
