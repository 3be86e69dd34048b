/*
 * Recolours a text field to match the Text component on a TextExample prefab in the current
 * realm's asset bundle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class RealmSpecificUiText : RealmSpecificUiBase
{
#region Definitions

    //---------------------------------------------------------------------
    private const string cTextExample = "TextExample";

#endregion


#region Public_Data

    //---------------------------------------------------------------------
    public Text TextField;

#endregion


#region Helpers

    //---------------------------------------------------------------------
    override public IEnumerator LoadRealmSpecificUi()
    {
        if (!TextField)
        {
            TextField = GetComponent<Text>();
        }

        // Every text element loads the same prefab, and only its colour is used; font and size
        // stay unchanged.
        var request = CalletorSingleton<RealmSpecificUiLoader>.Get.CurrentAssetBundle.LoadAssetAsync<GameObject>(cTextExample);
        
        while( !request.isDone)
        {
            yield return null;
        }

        if( request.asset != null)
        {
            GameObject textExample = request.asset as GameObject;
            Text exampleText = textExample.GetComponent<Text>();
            // A prefab without a Text component leaves the colour unchanged.
            if(exampleText != null)
            {
                TextField.color = exampleText.color;
            }
        }
    }

#endregion
}
