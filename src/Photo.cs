/*
 * CUtils.LoadPicture reads url into a realWidth x realHeight texture. MyPictureCallback wraps it
 * in a sprite with a centred pivot that covers the whole texture, and OnPhotoLoaded puts that
 * sprite on the Image. SetRealSize must come before Load. Load and OnPhotoLoaded are virtual, so a
 * subclass can change either step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Image showing a picture loaded from url at realWidth x realHeight.
/// </summary>
public class Photo : MonoBehaviour
{
	public string url;
	public int realWidth;
	public int realHeight;

	public void SetSize(int width, int height)
	{
		// Changes only the size on screen; the texture's size comes from realWidth and realHeight.
		GetComponent<Image>().rectTransform.sizeDelta = new Vector2(width, height);
	}

	public void SetRealSize(int width, int height)
	{
		realWidth = width;
		realHeight = height;
	}

	public virtual void Load()
	{
		StartCoroutine(CUtils.LoadPicture(url, MyPictureCallback, realWidth, realHeight));
	}

	public void SetPhoto(Sprite sprite)
	{
		GetComponent<Image>().sprite = sprite;
	}

	protected virtual void OnPhotoLoaded(Sprite sprite)
	{
		SetPhoto(sprite);
	}

	public void MyPictureCallback(Texture2D texture)
	{
		OnPhotoLoaded(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
	}
}
