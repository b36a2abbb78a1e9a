/*
 * Loads a 100x100 Facebook profile picture into a Photo. For the user "me", it reuses the cached
 * avatar sprite when one exists, and stores the first sprite that loads as that avatar.
 */
using Facebook.Unity;
using UnityEngine;

public class PhotoFacebook : Photo {
    public string facebookID;
    public PhotoFacebook() {
        realWidth = realHeight = 100;
    }

	public override void Load () {
		if (FB.IsLoggedIn) {
            if(facebookID == "me" && CGameState.userAvatar != null) {
                SetPhoto(CGameState.userAvatar);
            }
            else {
                var pictureUrl = CUtils.GetFacePictureURL(facebookID, realWidth, realHeight, null);
                FacebookController.instance.LoadPictureAPI(pictureUrl, MyPictureCallback, realWidth, realHeight, facebookID == "me");
            }
		}
        else if (facebookID == "me") {
            var myAvatar = FaceController.myAvatarUrl;
            if(!string.IsNullOrEmpty(myAvatar)) {
                StartCoroutine(CUtils.LoadPicture(myAvatar, MyPictureCallback, realWidth, realHeight, true));
            }
        }
    }

    protected override void OnPhotoLoaded(Sprite sprite) {
        base.OnPhotoLoaded(sprite);
        // Only the first sprite is cached, so later loads don't replace it.
        if(facebookID == "me" && CGameState.userAvatar == null) {
            CGameState.userAvatar = sprite;
        }
    }

}
