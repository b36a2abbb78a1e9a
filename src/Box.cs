/*
 * Box is a tile whose look and cover layers come from its boxType and its type string, where the
 * first characters pick a color and the marker characters Constants.ICE, MASK and LOCK add covers.
 * LoadSprite must run first: it sets the image sprite, stores the chosen color index in colorType,
 * and adds cover children named after Group constants. UnlockBox later finds those covers by name,
 * removes one layer per call, and strips the matching marker from type. ExplodeEffect and
 * GetColorBomb read the colorType that LoadSprite stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Bravivio;

/// <summary>
/// Script to handle the boxes attached to each Node.
/// </summary>

public class Box : Tile
{
    public enum BoxType
    {
        Normal,
        Stone,
        Bomb,
        ColorBomb,
        Gift,
        NormalMasked,
        NormalLocked,
        Key,
        Rocket2,
        Wood,
        Cage,
        CageWithPet,
        NormalMasked2
    }

    /// <summary>
    /// Lookup keys: the position of a character string here is the index used into sprites.
    /// </summary>
    public string[] types;
    public Sprite[] sprites;

    public Image image;

    public GameObject maskPrefab;
    public GameObject maskPrefab2;
    public GameObject lockPrefab;
    public GameObject iceBoxPrefab;
    public GameObject cagePrefab;

    public BoxType boxType;

    /// <summary>
    /// Color index as a string, or null for boxes without a color; ExplodeEffect and GetColorBomb
    /// parse it back to an int.
    /// </summary>
    public string colorType = null;

    [HideInInspector]
    public override void LoadSprite()
    {
        // Cleared first so that any case below that sets no color, such as Stone, Wood or Cage,
        // leaves it null.
        colorType = null;
        int index;

        switch (boxType)
        {
            case BoxType.ColorBomb:
                // A second type character fixes the color; without one, a random color bomb is
                // chosen.
                if (type.Length > 1)
                {
                    index = Array.IndexOf(types, (type[1].ToString()));                    
                }
                else
                {
                    index = UnityEngine.Random.Range(0, MonoUtil.instance.colorBombs.Length);
                    
                }
                colorType = index.ToString();
                image.sprite = MonoUtil.instance.colorBombs[index];
                image.rectTransform.anchoredPosition = new Vector3((boxType == BoxType.ColorBomb) ? -3f : 0f, 0);

                break;

            case BoxType.Gift:
                if (type.Length>1) {
                    index = Array.IndexOf(types, type[1].ToString());
                }
                else
                {
                    index = UnityEngine.Random.Range(0, MonoUtil.instance.gifts.Length);
                }
                colorType = index.ToString();
                image.sprite = MonoUtil.instance.gifts[index];
                break;

            case BoxType.NormalMasked2:
                index = Array.IndexOf(types, type[0].ToString());
                colorType = index.ToString();
                image.sprite = sprites[index];
                Draw(maskPrefab2, Group.COVER2);
                break;
            case BoxType.NormalMasked:
                index = Array.IndexOf(types, type[0].ToString());
                colorType = index.ToString();
                image.sprite = sprites[index];
                Draw(maskPrefab, Group.COVER);
                break;
            case BoxType.NormalLocked:
                index = Array.IndexOf(types, type[0].ToString());
                colorType = index.ToString();
                image.sprite = sprites[index];
                Draw(lockPrefab, Group.COVER);
                break;

            // The cage prefab replaces the box image entirely, so the image object is destroyed.
            case BoxType.Cage:
            case BoxType.CageWithPet:
                Destroy(image.gameObject);
                Draw(cagePrefab, Group.CAGE);
                break;

            case BoxType.Stone:
                // Stone art cycles by level: for example, level 7 with 3 stone sprites uses index
                // 1.
                index = LevelController.GetCurrentLevel() % MonoUtil.instance.stones.Length;
                image.sprite = MonoUtil.instance.stones[index];
                break;

            case BoxType.Wood:
                index = LevelController.GetCurrentLevel() % MonoUtil.instance.woods.Length;
                image.sprite = MonoUtil.instance.woods[index];
                break;

            default:
                // Normal, Bomb, Key and Rocket2 land here; marker characters are stripped so only
                // the base type is looked up, but only Normal records a color.
                index = Array.IndexOf(types, RemoveSpecial(type));        
                if (boxType == BoxType.Normal) { colorType = index.ToString(); }                
                image.sprite = sprites[index];
                break;
        }

        
        // Runs before the ice shrink below, because that shrink scales the native size.
        image.SetNativeSize();

        if (Utils.IsIced(this))
        {
            Draw(iceBoxPrefab, Group.COVER);
            // An iced color bomb is drawn at 85% size and 2 units lower; UnlockBox divides by 0.85
            // and adds 2 back, so 100 becomes 85 and then 100 again.
            if (boxType == BoxType.ColorBomb) { image.rectTransform.sizeDelta *= 0.85f; image.rectTransform.anchoredPosition -= Vector2.up*2; }
        }        
    }

    /// <summary>
    /// Removes the first occurrence of each marker character, giving the plain type string used as
    /// a sprite key.
    /// </summary>
    string RemoveSpecial(string type)
    {
        char[] specials = { Constants.ICE, Constants.MASK, Constants.LOCK };

        foreach (char special in specials)
        {
            int index = type.IndexOf(special);
            if (index != -1)
            {
                type = type.Remove(index, 1);
            }
        }
        return type;
    }

    /// <summary>
    /// The name given to the cover is what UnlockBox passes to transform.Find to locate and destroy
    /// it.
    /// </summary>
    private void Draw(GameObject coverPrefab, string name)
    {
        //Instantiate cover for box
        var cover = Instantiate(coverPrefab);
        cover.name = name;

        //set parent
        cover.transform.position = transform.position;
        cover.transform.SetParent(transform);
        // Scale is reset after parenting so the cover is not resized by the box's own scale.
        cover.transform.localScale = Vector3.one;
    }

    public void ExplodeEffect()
    {        
        if (boxType == BoxType.Normal || boxType == BoxType.Gift) {

            // colorType is null when LoadSprite chose no color, and the bounds check skips indexes
            // with no explosion prefab.
            if (!string.IsNullOrEmpty(colorType)) {

                int index = int.Parse(colorType);
                if (index>=0 && index<MonoUtil.instance.boxExplosions.Length) Instantiate(MonoUtil.instance.boxExplosions[index], transform.position, Quaternion.identity);
            }
        }
        else if (boxType == BoxType.Rocket2) {
            // Spawned one unit toward the camera along -forward so it draws in front of the box.
            Instantiate(MonoUtil.instance.bombExplosion, transform.position-Vector3.forward, Quaternion.identity);
        }        
    }

    public void ExplodeMaskEffect()
    {
        Instantiate(MonoUtil.instance.maskExplosion, transform.position, Quaternion.identity);
    }

    public void ExplodeLockEffect()
    {
        Instantiate(MonoUtil.instance.lockExplosion, transform.position, Quaternion.identity);
    }

    public void ExplodeIcedEffect()
    {
        Instantiate(MonoUtil.instance.iceExplosion, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Remove locked or masked and perform effect for them.
    /// Also keep the property of box after get updated.
    /// </summary>
    public void UnlockBox(bool clearMask = false)
    {
        // The freed pet takes over this box's slot in listBoxes and, if this box was the top tile
        // of its column, in aboveTiles too, before the box itself is destroyed.
        if (boxType == Box.BoxType.CageWithPet)
        {
            var pet = transform.Find(Group.CAGE).Find("PetHolder").GetChild(0).GetComponent<Pet>();

            pet.position = position;
            pet.status = Pet.Status.Normal;

            pet.transform.SetParent(TileRegion.instance.transform);

            TileRegion.instance.listBoxes[position] = pet;
            var x = (int)position.x;
            if (TileRegion.instance.aboveTiles[x] == this)
            {
                TileRegion.instance.aboveTiles[x] = pet;
            }            

            Destroy(gameObject);
        }
        else
        {
            // Only one layer is removed per call, in this order: double mask, mask, ice, lock.
            var cover = transform.Find(Group.COVER);

            if (boxType == Box.BoxType.NormalMasked2)
            {
                cover = transform.Find(Group.COVER2);
                ExplodeMaskEffect();
                Destroy(cover.gameObject);
                var i = type.IndexOf(Constants.MASK);

                // clearMask removes the mask character and the one after it; otherwise only the
                // second is removed, and a single mask is redrawn so the box becomes NormalMasked.
                if (clearMask)
                {
                    boxType = BoxType.Normal;
                    type = type.Remove(i, 2);
                }
                else
                {
                    boxType = BoxType.NormalMasked;
                    Draw(maskPrefab, Group.COVER);                    
                    type = type.Remove(i+1, 1);
                }
            }
            else if (boxType == Box.BoxType.NormalMasked)
            {
                ExplodeMaskEffect();
                Destroy(cover.gameObject);
                boxType = BoxType.Normal;
                var i = type.IndexOf(Constants.MASK);
                type = type.Remove(i, 1);
            }
            else if (Utils.IsIced(this))
            {                
                ExplodeIcedEffect();
                Sound.instance.Play(Sound.Others.IceCrash, 1f);
                Destroy(cover.gameObject);
                var i = type.IndexOf(Constants.ICE);
                type = type.Remove(i, 1);
                // Undoes the iced color bomb resize applied in LoadSprite.
                if (boxType == BoxType.ColorBomb) { image.rectTransform.sizeDelta /= 0.85f; image.rectTransform.anchoredPosition += Vector2.up*2; }
            }
            else if (boxType == Box.BoxType.NormalLocked)
            {
                ExplodeLockEffect();
                Destroy(cover.gameObject);
                boxType = BoxType.Normal;
                var i = type.IndexOf(Constants.LOCK);
                type = type.Remove(i, 1);
            }
        }
    }

    /// <summary>
    /// Returns null unless Utils.IsColorBox accepts this box; otherwise returns the large sprite
    /// for the stored color index.
    /// </summary>
    public Sprite GetColorBomb()
    {
        if (!Utils.IsColorBox(this))
        {
            return null;
        }
        return MonoUtil.instance.largeColorBombs[int.Parse(colorType)];
    }
}
