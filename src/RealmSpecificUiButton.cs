/*
 * Replaces a button's normal and pressed sprites with sprites of the same names from the current
 * realm's asset bundle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class RealmSpecificUiButton : RealmSpecificUiBase
{
#region Public_Data

    //---------------------------------------------------------------------
    public Button Button;

#endregion


#region Helpers

//---------------------------------------------------------------------
    override public IEnumerator LoadRealmSpecificUi()
    {
        if (!Button)
        {
            Button = GetComponent<Button>();
        }

        // Assets are looked up by the current sprites' names, so bundle sprites must reuse those
        // names. Reading CurrentAssetBundle may first load the default realm's bundle.
        var MainSprite = CalletorSingleton<RealmSpecificUiLoader>.Get.CurrentAssetBundle.LoadAssetAsync<Sprite>(Button.image.sprite.name);       
        // A button without a pressed sprite (a colour tint one) restyles its main sprite only.
        var PressedSprite = Button.spriteState.pressedSprite ? CalletorSingleton<RealmSpecificUiLoader>.Get.CurrentAssetBundle.LoadAssetAsync<Sprite>(Button.spriteState.pressedSprite.name) : null;
        
        // Both requests start before the wait, so they load side by side instead of one after the
        // other.
        while(!MainSprite.isDone || (PressedSprite != null && !PressedSprite.isDone))
        {
            yield return null;
        }

        // A name missing from the bundle leaves the original sprite in place.
        if (MainSprite.asset != null)
        {
            GetComponent<Image>().sprite = MainSprite.asset as Sprite;
        }

        if (PressedSprite != null && PressedSprite.asset != null)
        {
            // spriteState is a struct, so it has to be copied, edited and assigned back for the
            // change to take effect.
            var spriteState = Button.spriteState;
            spriteState.pressedSprite = PressedSprite.asset as Sprite;
            Button.spriteState = spriteState;
        }
    }

#endregion
}
