/*
 * A singleton that holds one realm's UI asset bundle at a time. OnChangeRealm unloads the previous
 * bundle and loads the bundle named for the new realm from streaming assets through
 * BetterStreamingAssets. CurrentAssetBundle loads defaultRealmID's bundle lazily on first use, so
 * the realm UI components work before any realm change. Every realm not listed in
 * GetAssetBundleName falls back to the generic hub set.
 */
using UnityEngine;
using UnityEngine.Networking;


public class RealmSpecificUiLoader : CalletorSingleton<RealmSpecificUiLoader>
{
#region Definitions

    //---------------------------------------------------------------------
    public static string HubAssetBundleName         = "uiset_generic";
    private static string BelleAssetBundleName      = "uiset_bella";
    private static string FrozenAssetBundleName     = "uiset_frozen";
    private static string ChristmasAssetBundleName  = "uiset_christmas";

#endregion


#region Public_Data

    //---------------------------------------------------------------------
    public AssetBundle              CurrentAssetBundle 
    { 
        get
        {
            // If loading fails, this getter returns null and tries again on the next access.
            if( mAssetBundle == null)
            {
                OnChangeRealm(defaultRealmID);
            }
            return mAssetBundle; 
        }
        set { mAssetBundle = value; }
    }

#endregion


#region Private_Data

    //---------------------------------------------------------------------
    private AssetBundle mAssetBundle;
    private int     mNumberOfOperations = 0;
    [SerializeField]
    private RealmID defaultRealmID = RealmID.Belle;

#endregion


#region Methods

    //---------------------------------------------------------------------
    public void     OnChangeRealm(RealmID realmID)
    {
        if( mAssetBundle )
        {
            // Unload(false) frees the bundle but keeps assets already loaded from it, so sprites
            // already assigned to UI stay valid.
            mAssetBundle.Unload(false);
        }

        BetterStreamingAssets.Initialize();
        mAssetBundle = BetterStreamingAssets.LoadAssetBundle(GetAssetBundleName(realmID));

        // On failure mAssetBundle stays null; callers then get null from CurrentAssetBundle.
        if( mAssetBundle == null )
        {
            Debug.Log("Failed to load AssetBundle!");
            return;
        }
    }

    //---------------------------------------------------------------------
    private string  GetAssetBundleName(RealmID realmID)
    {
        switch( realmID)
        {
            case RealmID.Belle:
                return BelleAssetBundleName;

            case RealmID.Frozen:
                return FrozenAssetBundleName;
			
			case RealmID.ChristmasEvent:
                return ChristmasAssetBundleName;

			default:
                return HubAssetBundleName;
        }
    }

#endregion
}
