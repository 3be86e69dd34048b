/*
 * Replaces an image's sprite with the same-named sprite from the current realm's asset bundle,
 * keeping the original if the bundle has none.
 */
using System.Collections;
using UnityEngine.Assertions;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class RealmSpecificUiImage : RealmSpecificUiBase
{
#region Public_Data

    //---------------------------------------------------------------------
    public Image MainImage;

#endregion


#region Helpers

    //---------------------------------------------------------------------
    override public IEnumerator LoadRealmSpecificUi()
    {
        if( !MainImage)
        {
            MainImage = GetComponent<Image>();
        }

        // Reading CurrentAssetBundle may load the default realm's bundle first if none is loaded
        // yet.
        var request = CalletorSingleton<RealmSpecificUiLoader>.Get.CurrentAssetBundle.LoadAssetAsync<Sprite>(MainImage.sprite.name);

        while (!request.isDone)
        {
            yield return null;
        }

        // A null asset means the name is missing, so the inspector sprite stays.
        if (request.asset != null)
        {
            MainImage.sprite = request.asset as Sprite;
        }
    }

#endregion
}
