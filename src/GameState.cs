/*
 * Holds the JSON node of the loaded level; when the field is null, the getter first asks
 * Utils.LoadLevelJson to load the current level, then returns the field.
 */
using UnityEngine;
using SimpleJSON;

public class GameState
{    
    static JSONNode loadedLevelNode;
    public static JSONNode LoadedLevelNode
    {
        get
        {         
            if (loadedLevelNode == null)
            {
                Bravivio.Utils.LoadLevelJson(LevelController.GetCurrentLevel());
            
            }         
            return loadedLevelNode;
        }

        set
        {
            loadedLevelNode = value;
        }
    }
}
