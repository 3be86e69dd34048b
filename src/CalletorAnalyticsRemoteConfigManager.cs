/*
 * Keeps the Remote Config key names in a static class. On Start it registers a local default for
 * each key, then fetches and activates remote values. The defaults are a false test flag, zero for
 * both Christmas promo dates and the JigsawGame activity name for the free minigame, so reads made
 * before or without a fetch get those values. The fetch runs in developer mode with zero cache
 * expiration, and activation happens whether or not the fetch succeeded.
 */
using Firebase.RemoteConfig;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public static class CalletorAnalyticsRemoteConfigValues
{
   public static string TestParameter = "test";
   public static string ChristmasPromoStart = "Christmas_promo_startDate";
   public static string ChristmasPromoEnd = "Christmas_promo_endDate";
   public static string FreeMinigame = "Free_Minigame_ID";
}

public class CalletorAnalyticsRemoteConfigManager : MonoBehaviour
{
   private Dictionary<string, object> defaults;

   // Start is called before the first frame update
   void Start()
   {
      SetDefaultDictionary();
      FetchRemoteConfigValues();
   }

   private void SetDefaultDictionary()
   {
      defaults = new System.Collections.Generic.Dictionary<string, object>();
      defaults.Add(CalletorAnalyticsRemoteConfigValues.TestParameter, false);

      defaults.Add(CalletorAnalyticsRemoteConfigValues.ChristmasPromoStart, 0);
      defaults.Add(CalletorAnalyticsRemoteConfigValues.ChristmasPromoEnd, 0);

      // Stored as the enum's name text rather than its number, so readers must parse the string
      // back into an ActivityID.
      defaults.Add(CalletorAnalyticsRemoteConfigValues.FreeMinigame, ActivityID.JigsawGame.ToString());

      FirebaseRemoteConfig.SetDefaults(defaults);
   }

   private void FetchRemoteConfigValues()
   {
      ConfigSettings remoteConfigSettings = FirebaseRemoteConfig.Settings;

      remoteConfigSettings.IsDeveloperMode = true;

      FirebaseRemoteConfig.Settings = remoteConfigSettings;

      Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);

      fetchTask.ContinueWith((task) =>
      {
         if (task.IsCanceled || task.IsFaulted)
         {
            // Handle failure
            DebugUtils.LogWarning("Fail retrieving the values from remote config");
         }
         else
         {
            // Handle success
            DebugUtils.LogMessage(MessageFilter.Analytics, "Values retrieved successfully");
         }

         // Called on both the success and failure paths of the continuation.
         FirebaseRemoteConfig.ActivateFetched();
      });
   }
}
