/*
 * J16 the parent gate and J17 the parents' corner, through the example's scenes and pop-ups: the
 * gate passes a birth year giving an age of 18 to 120 and clears any other, ignores keys in its
 * pause, clears on Del and closes on X; the corner is reached through the gate from the hub menu,
 * the go-to-parents' corner pop-up and the time-out pop-up (shown once the set time is up); there a
 * game length is saved, an email is checked, saved and registered with the email service's
 * replacement (a refusal is logged), and back returns to the hub; a web answer's error id is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExampleHost.Scenes;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using UnityStandIn.Servers;
using Xunit;

namespace Program.Tests
{
    public class ParentsCornerTests : TestHost
    {
        const string Corner = ParentsCorner.UiRoot + "/";

        // Keys a year on the gate's pad, then waits out its pause.
        static void Key(int year)
        {
            foreach (char digit in year.ToString())
            {
                Click(ParentsCorner.Gate + "/Pad/Button_" + digit);
            }
            Host.Seconds(1.5f);
        }

        // Types into a field and ends the edit, as the example's text step does.
        static void Type(InputField field, string text)
        {
            Host.OnMainThread(() =>
            {
                field.ActivateInputField();
                field.text = text;
                field.DeactivateInputField();
            });
        }

        static string Stars
        {
            get { return Host.Find(ParentsCorner.Gate + "/PINStars").GetComponent<InputField>().text; }
        }

        int mCalls;

        // The gate opened as its callers open it, its callback counting its calls.
        void OpenGate()
        {
            Host.OnMainThread(() =>
            {
                CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>().AgeVerification.Show();
                AgeVerification.Get.Show(() => mCalls++);
            });
        }

        static bool GateOpen
        {
            get { return AgeVerification.Get != null && AgeVerification.Get.gameObject.activeSelf; }
        }

        // The hub menu's gate passed with an adult's birth year: the corner's scene is up.
        static GameContextManager EnterCorner()
        {
            GameContextManager contexts = Boot();
            Click("Hub/FrontEnd/Menu/ParentsCornerButton");
            Key(1980);
            Host.Seconds(2);
            return contexts;
        }

        // A child's birth year is refused and clears the entry, an adult's runs the callback and closes the gate.
        [Fact]
        public void TheGateHoldsItsAgeBoundsIgnoresKeysInItsPauseAndClearsOnDelAndClosesOnX()
        {
            Host.Play(GlobalManagers.Name);
            int year = DateTime.Now.Year;
            OpenGate();
            Key(year - 17);
            Assert.True(GateOpen);
            Assert.Equal("", Stars);
            Key(year - 121);
            Assert.Equal(0, mCalls);

            foreach (char digit in (year - 18).ToString())
            {
                Click(ParentsCorner.Gate + "/Pad/Button_" + digit);
            }
            Click(ParentsCorner.Gate + "/Pad/Button_1");
            Assert.Equal("****", Stars);
            Host.Seconds(1.5f);
            Assert.Equal(1, mCalls);
            Assert.False(GateOpen);

            OpenGate();
            Key(year - 120);
            Assert.Equal(2, mCalls);

            OpenGate();
            Click(ParentsCorner.Gate + "/Pad/Button_1");
            Click(ParentsCorner.Gate + "/Pad/Button_Del");
            Assert.Equal("", Stars);
            Click(ParentsCorner.Gate + "/Pad/Button_X");
            Assert.False(GateOpen);
            Host.Seconds(2);
            Assert.Equal(2, mCalls);
        }

        [Fact]
        public void TheHubMenuGateOpensTheCornerWhereAGameLengthIsSavedAndBackReturnsToTheHub()
        {
            GameContextManager contexts = EnterCorner();
            Assert.Equal(GameContextId.ParentCorner, contexts.CurrentContextId);
            Assert.True(Host.Find(Corner + "GameLength/Unlimited").GetComponent<Toggle>().isOn);

            Host.OnMainThread(() => Host.Find(Corner + "GameLength/20Minutes").GetComponent<Toggle>().isOn = true);
            Assert.False(Host.Find(Corner + "GameLength/Unlimited").GetComponent<Toggle>().isOn);
            string save = Path.Combine(Application.persistentDataPath, "UserDataVersion0057", "UserSaveData", "UserSaveData.xml");
            Assert.Contains("<ParentGameLength>Normal</ParentGameLength>", File.ReadAllText(save));

            Click(Corner + "Credits/Button");
            Click(Corner + "RateTheGame/Yes");
            Click(StartManagers.PopUps + "/PopupRateGame(Clone)/RateMeButton");
            Host.Frames(2);
            Assert.NotNull(Host.Find("Credits"));
            Assert.True(Logged("Application.OpenURL: https://play.google.com/store/apps/details?id="));

            Press(Corner + "BackButton");
            Assert.Equal(GameContextId.Hub, contexts.CurrentContextId);
            Assert.Null(Host.Find(ParentsCorner.Name));
            Assert.True(Host.Find("Hub/FrontEnd/Menu").activeSelf);
            Assert.True(Logged("[Analytics] GUC_Length_20mins_total Chosen=1"));
        }

        [Fact]
        public void AnInvalidEmailIsRefusedAndAValidOneIsSavedAndRegisteredWithTheService()
        {
            using (ReplacementServer server = ReplacementServer.Serve("email", "https://email-api.example"))
            {
                EnterCorner();
                GameObject invalid = Host.Find(Corner + "Email/InvalidMessage");
                GameObject registered = Host.Find(Corner + "Email/RegisteredMessage");
                InputField address = Host.Find(Corner + "Email/Address").GetComponent<InputField>();
                Type(address, "parent@");
                Assert.True(invalid.activeSelf);
                Assert.False(registered.activeSelf);

                Type(address, "parent@example.com");
                Assert.False(invalid.activeSelf);
                Assert.True(registered.activeSelf);
                Host.Seconds(1);
                Assert.Contains("\"email\": \"parent@example.com\"", File.ReadAllText(server.StateFile));
                Assert.True(Logged("EmailManager: email registered - Subscribed parent@example.com"));
                string settings = Path.Combine(Application.persistentDataPath, "Persistent", "ParentsCornerSettings.xml");
                Assert.Contains("<EmailAddress>parent@example.com</EmailAddress>", File.ReadAllText(settings));

                // The service refuses an address that is not one, and the refusal is logged.
                Host.OnMainThread(() =>
                {
                    ParentsSettingHandler.Get.Settings.EmailAddress = "parent";
                    EmailManager.Get.RegisterEmail();
                });
                Host.Seconds(1);
                Assert.True(Logged("EmailManager: email registration failed - Http: 400 Bad Request"));
                Assert.DoesNotContain("\"parent\"", File.ReadAllText(server.StateFile));
            }
        }

        // The web replies: an answer's error id and message are read, and a token an answer lacks is left out.
        [Fact]
        public void AnAnswersErrorIdIsReadAndATokenItLacksIsLeftOut()
        {
            RegisterEmailResponse response = JsonUtility.FromJson<RegisterEmailResponse>("{\"ErrorId\": 3, \"ErrorMessage\": \"Unknown list\"}");
            Assert.Equal(new object[] { 3, "Unknown list" }, new object[] { response.ErrorId, response.ErrorMessage });

            BaseResponseParser parser = new BaseResponseParser { VisibleTokenNames = new List<string> { "message", "ErrorId" } };
            parser.setValues("{\"message\":\"Subscribed parent@example.com\"}");
            Assert.Equal("message : Subscribed parent@example.com  ", parser.getOutput());
        }

        [Fact]
        public void TheTimeOutPopUpShowsOnceTheTimeIsUpAndLeadsThroughTheGateToTheCorner()
        {
            GameContextManager contexts = Boot();
            UserSaveData save = CalletorSingleton<UserSaveDataManager>.Get.UserSaveData;
            save.ParentGameLength = ParentsCornerSettings.GameLengthPreset.Short;
            save.ParentGameStartTime = DateTime.Now.AddMinutes(-9);
            Click("Hub/FrontEnd/Menu/PlayButton");
            Host.Frames(3);
            Assert.Null(Host.Find(StartManagers.PopUps + "/PopupTimeOut(Clone)"));

            save.ParentGameStartTime = DateTime.Now.AddMinutes(-11);
            Host.Frames(3);
            Assert.True(Host.Find(StartManagers.PopUps + "/PopupTimeOut(Clone)").activeSelf);
            Click(StartManagers.PopUps + "/PopupTimeOut(Clone)/ParentsCornerButton");
            Host.Frames(3);
            Assert.True(GateOpen);

            Key(1980);
            Host.Seconds(2);
            Assert.Equal(GameContextId.ParentCorner, contexts.CurrentContextId);
            Assert.Equal(ParentsCornerSettings.GameLengthPreset.UnlimitedTime, save.ParentGameLength);
        }

        [Fact]
        public void TheGoToParentsCornerPopUpLeadsThroughTheGateToTheCorner()
        {
            GameContextManager contexts = Boot();
            Host.OnMainThread(CalletorSingleton<CalletorPopUpHandler>.Get.GetTitleSpecificPopUps<CyteraSpecificPopups>().GoToParentsCornerPopUp.Show);
            Click(StartManagers.PopUps + "/PopupGoToParentsCorner(Clone)/ParentsCornerButton");
            Key(2020);
            Assert.Equal(GameContextId.Hub, contexts.CurrentContextId);

            Key(1980);
            Host.Seconds(2);
            Assert.Equal(GameContextId.ParentCorner, contexts.CurrentContextId);
        }
    }
}
