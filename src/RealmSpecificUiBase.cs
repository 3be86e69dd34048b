/*
 * Base for components that restyle themselves from the current realm's asset bundle: on Start,
 * each subclass's loading coroutine runs once.
 */
using System.Collections;
using UnityEngine;


abstract public class RealmSpecificUiBase : MonoBehaviour
{
#region Helpers    

    //---------------------------------------------------------------------
    abstract public IEnumerator LoadRealmSpecificUi();

#endregion

#region UnityMethods

    //---------------------------------------------------------------------
    void Start()
    {
        // Without the loader singleton, or a bundle it can load (reading CurrentAssetBundle may first
        // load the default realm's), the element keeps the assets set in the inspector.
        if (CalletorSingleton<RealmSpecificUiLoader>.Get && CalletorSingleton<RealmSpecificUiLoader>.Get.CurrentAssetBundle != null)
        {
            StartCoroutine(LoadRealmSpecificUi());
        }
    }

#endregion
}
