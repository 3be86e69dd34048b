/*
 * Tracks storybook pages for the current realm. It derives the chapter count from the inspector's
 * page total, shows the current chapter's pages, and brightens as many as the per-realm save data
 * says are unlocked. UnlockPage adds one page and saves. When a chapter's five pages are all
 * unlocked, ResetPages hides them and sets the saved count back to 0. Start applies this on load
 * unless the realm is unbought under the new monetization scheme, and a completed purchase repeats
 * the setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockPageUI : CalletorSingleton<UnlockPageUI>
{
    /// <summary>
    /// Page images and _Ticks are paired by index: tick i marks page i.
    /// </summary>
    [SerializeField]
    private List<Image> _Pages;

    [SerializeField]
    private List<GameObject> _Ticks;

    /// <summary>
    /// Total page count from which SetUpChapters derives the chapters.
    /// </summary>
    [SerializeField]
    private int _NumberOfPages;

    /// <summary>
    /// Pages shown for the current chapter: 5, or the short last chapter's count; it is 0 until
    /// SetUpChapterPages runs.
    /// </summary>
    private int mNumberOfPages;
    private int mNumberOfChapters;
    private int mNumberOfPagesLastChapter;

    private int mCurrentUnlockPage;

    public int NumberOfChapterPages
    {
        get { return mNumberOfPages; }
    }

    public int CurrentPagesUnlocked
    {
        get { return mCurrentUnlockPage; }
    }

    public int NumberOfChapters
    {
        get { return mNumberOfChapters; }

    }

    // Use this for initialization
    void Start()
    {
        // Subscribing before the ownership check means a later purchase can still reveal pages
        // hidden below.
        if (CalletorSingleton<IapManager>.Get != null)
        {
            CalletorSingleton<IapManager>.Get.PurchaseCompleted += OnPurchaseRealm;
        }

        if (CalletorSingleton<UserSaveDataManager>.Get != null && CalletorSingleton<MarketPlaceManager>.Get != null)
        {
            // On an unbought realm, every page is hidden and nothing else is set up.
            if (CalletorSingleton<MarketPlaceManager>.Get.UsingNewMonetizationMethod && !CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.PurchaseHistory.RealmPurchased[CalletorSingleton<RealmManager>.Get.CurrentRealm])
            {
                HideAllPages();
                return;
            }

            SetUpChapters();

            // Once all chapters are unlocked, no pages are shown.
            if(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.ChaptersUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] == mNumberOfChapters)
            {
                return;
            }

            Initialise();

            // A full chapter of 5 pages is cleared so the page count starts again from 0.
            if (CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.PagesUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] == 5)
            {
                ResetPages();
            }
        }
    }

    void OnDisable()
    {
        if (CalletorSingleton<IapManager>.Get != null)
        {
            CalletorSingleton<IapManager>.Get.PurchaseCompleted -= OnPurchaseRealm;
        }
    }

    public void UnlockPage()
    {
        // Initialise runs first so the chapter's pages are active and mNumberOfPages is set before
        // the count changes.
        Initialise();

        // The count is saved at once, so the unlock survives a restart even if nothing else saves.
        CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.PagesUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] += 1;
        CalletorSingleton<UserSaveDataManager>.Get.SavePlayerData();
        mCurrentUnlockPage = CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.PagesUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm];

        if (CalletorSingleton<AudioController>.Get)
        {
            CalletorSingleton<AudioController>.Get.GetTitleSpecificAudioHandler<CyteraSpecificAudio>().PlayFX(GameSFX.SFX.CONGRATULATIONS);
        }

        // All unlocked pages are brightened, but only the newest gets its tick; for example a
        // count going from 2 to 3 brightens pages 0 to 2 and ticks page 2.
        for (int i = 0; i < mCurrentUnlockPage; i++)
        {
            _Pages[i].SetAlpha(1.0f);

            if (i == mCurrentUnlockPage - 1)
            {
                _Ticks[i].SetActive(true);
            }
        }
    }

    public void ResetPages()
    {
        // Only the current chapter's mNumberOfPages pages are dimmed, unticked and hidden.
        for (int i = 0; i < mNumberOfPages; i++)
        {
            _Pages[i].SetAlpha(0.5f);
            _Ticks[i].SetActive(false);
            _Pages[i].gameObject.SetActive(false);
        }

        CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.PagesUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] = 0;
        CalletorSingleton<UserSaveDataManager>.Get.SavePlayerData();

        mCurrentUnlockPage = 0;

        // Pages are shown again only while chapters remain.
        if(CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.ChaptersUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] < mNumberOfChapters)
        {
            Initialise();
        }
    }

    public void SetUpChapters()
    {
        // Each chapter takes 10 of the total, and the remainder is halved for a short last
        // chapter. For example, 25 gives 2 chapters, then (25 − 20) / 2 = 2 gives a third chapter;
        // 20 or 21 gives 2 chapters, because a remainder of 1 halves to 0.
        int totalPages = _NumberOfPages;
        mNumberOfChapters = totalPages / 10;
        mNumberOfPagesLastChapter = (totalPages - (10 * mNumberOfChapters)) / 2;

        if (mNumberOfPagesLastChapter != 0)
        {
            mNumberOfChapters += 1;
        }
    }

    private void SetUpChapterPages()
    {

        // The short last-chapter count replaces 5 only when a short chapter exists and is the one
        // in progress: every chapter before it unlocked.
        mNumberOfPages = 5;
        if (mNumberOfPagesLastChapter != 0 && CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.ChaptersUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] == mNumberOfChapters - 1)
        {
            mNumberOfPages = mNumberOfPagesLastChapter;
        }

        for (int i = 0; i < mNumberOfPages; i++)
        {
            _Pages[i].gameObject.SetActive(true);
        }
    }

    private void HideAllPages()
    {
        for (int i = 0; i < _Pages.Count; i++)
        {
            _Pages[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the display from save data without changing it; ticks are not touched.
    /// </summary>
    private void Initialise()
    {
        if(CalletorSingleton<UserSaveDataManager>.Get == null)
        {
            return;
        }

        SetUpChapterPages();

        mCurrentUnlockPage = CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.PagesUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm];

        for (int i = 0; i < mCurrentUnlockPage; i++)
        {
            _Pages[i].SetAlpha(1.0f);
        }
    }

    /// <summary>
    /// Repeats Start's chapter setup after a purchase, without the ownership check.
    /// </summary>
    private void OnPurchaseRealm(object o, System.EventArgs e)
    {
        SetUpChapters();

        if (CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.ChaptersUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] == mNumberOfChapters)
        {
            return;
        }

        Initialise();

        if (CalletorSingleton<UserSaveDataManager>.Get.UserSaveData.StoryBookProgress.PagesUnlocked[CalletorSingleton<RealmManager>.Get.CurrentRealm] == 5)
        {
            ResetPages();
        }
    }
}
