/*
 * J18 purchases, from the start to the hub: the store is initialised with the catalogue's product;
 * a buy from the realm-unlock pop-up or the TV room passes the parent gate and the unpaid store fails
 * it, leaving the realm locked; paid (set here only), the purchase unlocks and saves the realm, shows
 * its story pages and the complete pop-up once and raises PurchaseCompleted; the parents' corner
 * restore asks the store on an Apple platform only.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using ExampleHost.Scenes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    public class PurchaseTests : TestHost
    {
        const string PopUps = StartManagers.PopUps + "/";
        const string ProductId = "com.studio.example.realm.belle";
        const string StoryPage = Realms.Belle + "/RealmUI/StoryPages/Page0";

        // The store's controller is kept in a static field for the whole game: each test starts without one.
        public PurchaseTests()
        {
            typeof(IapManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public override void Dispose()
        {
            UnityPurchasing.sPaid = false;
            Settings.Platform = RuntimePlatform.LinuxPlayer;
            base.Dispose();
        }

        // The start, to the hub.
        static CyteraSpecificPopups BootToHub()
        {
            HubSteps.Boot();
            return CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>();
        }

        // On into the Belle realm, by the realm-select book's Try button.
        static CyteraSpecificPopups BootIntoBelle()
        {
            CyteraSpecificPopups popUps = BootToHub();
            HubSteps.Enter(GameContextId.RealmSelect);
            Press(RealmSelect.BellePage + "/TryButton");
            return popUps;
        }

        static bool RealmPurchased()
        {
            return CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.PurchaseHistory.RealmPurchased[RealmID.Belle];
        }

        [Fact]
        public void ABuyFromTheUnlockPopUpOrTheTvRoomPassesTheGateAndTheUnpaidStoreLeavesTheRealmLocked()
        {
            Host.Play(GlobalManagers.Name);
            CalletorSingleton<IapManager>.Get.BuyBelleRealm();
            Assert.True(Logged("BuyProductID FAIL. Not initialized."));
            CyteraSpecificPopups popUps = BootToHub();
            Assert.True(Logged("[Store] initializing with 1 products"));

            Host.OnMainThread(() =>
            {
                popUps.UnlockRealmPopup.Show();
                HostPointer.Click(Host.Find(PopUps + "PopupUnlockRealm(Clone)/YesButton"));
            });
            Assert.True(AgeVerification.Get.IsOpen);
            PassGate();

            Assert.True(Logged("[Store] purchase of " + ProductId + " failed: UserCancelled (not paid)"));
            Assert.Null(Host.Find(PopUps + "PopupUnlockRealm(Clone)"));
            Assert.False(RealmPurchased());
            Assert.Equal("false", SavedPurchase());

            HubSteps.Enter(GameContextId.JukeBox);
            Host.Log.Clear();
            Click("TV/Canvas/BuyButton");
            Assert.False(Logged("[Store] purchase"));
            PassGate();
            Assert.True(Logged("[Store] purchase of " + ProductId + " failed: UserCancelled (not paid)"));
            Assert.True(Host.Find("TV/Canvas/BuyButton").activeSelf);
            Assert.False(RealmPurchased());
        }

        [Fact]
        public void APaidPurchaseUnlocksAndSavesTheRealmShowsTheCompletePopUpOnceAndRaisesPurchaseCompleted()
        {
            BootIntoBelle();
            Assert.False(Host.Find(StoryPage).activeSelf);
            UnityPurchasing.sPaid = true;
            CalletorSingleton<ParentsCornerManager>.Get.CanShowPopup = true;
            int completed = 0;
            CalletorSingleton<IapManager>.Get.PurchaseCompleted += (sender, args) => completed++;

            Host.OnMainThread(CalletorSingleton<IapManager>.Get.BuyBelleRealm);
            Host.Frames(2);
            Assert.True(Logged("ProcessPurchase: PASS. Product: '" + ProductId + "'"));
            Assert.True(RealmPurchased());
            Assert.Equal("true", SavedPurchase());
            Assert.Equal(1, completed);
            Assert.True(Host.Find(StoryPage).activeSelf);
            Assert.True(Host.Find(PopUps + "PopupUnlockRealmComplete(Clone)").activeSelf);
            Assert.True(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.PurchasePopUpAlreadyShown);

            Click(PopUps + "PopupUnlockRealmComplete(Clone)/Panel/OkButton");
            Host.Seconds(1);
            Host.OnMainThread(CalletorSingleton<IapManager>.Get.BuyBelleRealm);
            Host.Frames(2);
            Assert.Equal(2, completed);
            Assert.Null(Host.Find(PopUps + "PopupUnlockRealmComplete(Clone)"));
        }

        [Fact]
        public void RestoreAsksTheStoreOnAnAppleDeviceOnlyAndRedeliversWhatWasBought()
        {
            BootToHub();
            HubSteps.Enter(GameContextId.ParentCorner);
            Click(ParentsCorner.UiRoot + "/RestorePurchase/Button");
            Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer"));

            Settings.Platform = RuntimePlatform.IPhonePlayer;
            UnityPurchasing.sPaid = true;
            Host.OnMainThread(CalletorSingleton<IapManager>.Get.BuyBelleRealm);
            Host.Frames(2);
            CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.PurchaseHistory.RealmPurchased[RealmID.Belle] = false;
            Click(ParentsCorner.UiRoot + "/RestorePurchase/Button");
            Host.Frames(2);
            Assert.True(Logged("[Store] restored " + ProductId));
            Assert.True(Logged("RestorePurchases continuing: True"));
            Assert.True(RealmPurchased());
        }

        // Whether the save file holds the realm as bought.
        static string SavedPurchase()
        {
            string save = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserDataVersion0057", "UserSaveData", "UserSaveData.xml"));
            return Regex.Match(save, @"<RealmID>Belle</RealmID>\s*</key>\s*<value>\s*<boolean>(\w+)").Groups[1].Value;
        }
    }
}
