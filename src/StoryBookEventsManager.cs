/*
 * Tracks storybook use: opens by source, buy presses, chapter picks from the contents page,
 * coming-soon taps and completed chapters. Each is sent to Firebase through the
 * CalletorAnalaticsManager singleton, most with a running in-memory count. Time in the storybook
 * builds up every frame while GameContextManager reports the Storybook context, and it is sent
 * only when AnalyticsTimeOnStoryBook is called. Unlocked pages are counted silently by
 * UpdateUnlockedPages and reported when this component is disabled.
 */
using System.Text;
using UnityEngine;


public class StoryBookEventsManager : MonoBehaviour
{
    /// <summary>
    /// Selects which counter and event name AnalyticsStoryBookComingSoonAccessed uses.
    /// </summary>
    public enum ComingSoonRealm
    {
        Frozen,
        Incredibles,
        WreckItRalph
    }

    private int mStoryBookOpened = 0;
    private int mStoryBookBuyPressed = 0;
    private int mStoryBookOpenedFromRealm = 0;
    private int mStoryBookOpenedFromHub = 0;
    private int mStoryBookPagesUnlocked = 0;
    /// <summary>
    /// Seconds spent in the Storybook context since this component started, summed from
    /// Time.deltaTime.
    /// </summary>
    private float mTimeOnStoryBook = 0.0f;
    private int mStoryBookChapterFromContents = 0;
    private int mComingSoonFrozen = 0;
    private int mComingSoonIncredibles = 0;
    private int mComingSoonWreckItRalph = 0;

    /// <summary>
    /// Sends the unlocked-page total whenever the component is disabled. The count is never
    /// cleared, so a later disable sends the running total again.
    /// </summary>
    private void OnDisable()
    {
        AnalyticsStoryBookTotalPagesPerSession();
    }

    /// <summary>
    /// Adds each frame's delta only while in the Storybook context, so time in other contexts is
    /// left out. For example, 90 frames at 1/60 s add 1.5 s.
    /// </summary>
    private void Update()
    {
        if (IsInStoryBook())
        {
            mTimeOnStoryBook += Time.deltaTime;
        }
    }

    public void AnalyticsStoryBookOpened()
    {        
        mStoryBookOpened++;

        var sb = new StringBuilder().Append("Opened");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("Storybook_opened_total" /*Event Name*/, sb.ToString(), mStoryBookOpened);
    }

    public void AnalyticsStoryBookBuyPressed()
    {
        mStoryBookBuyPressed++;

        var sb = new StringBuilder().Append("Realm_Purchase_Attempts");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("BatB_Realm_purchaseAttempt", sb.ToString(), mStoryBookBuyPressed);
    }

    public void AnalyticsStoryBookOpenedFromRealm()
    {
        mStoryBookOpenedFromRealm++;

        var sb = new StringBuilder().Append("Opened");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("BatB_Storybook_opened_inRealm", sb.ToString(), mStoryBookOpenedFromRealm);
    }

    public void AnalyticsStoryBookOpenedFromHub()
    {
        mStoryBookOpenedFromHub++;

        var sb = new StringBuilder().Append("Opened");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("BatB_Storybook_opened_inBook", sb.ToString(), mStoryBookOpenedFromHub);
    }

    public void AnalyticsStoryBookTotalPagesPerSession()
    {
        var sb = new StringBuilder().Append("Pages");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("BatB_Storybook_pgsUnlocked_sess", sb.ToString(), mStoryBookPagesUnlocked);
    }

    public void AnalyticsTimeOnStoryBook()
    {
        var sb = new StringBuilder().Append("Seconds");

        // The float total is cast to double, which selects the double overload of
        // LogAnalaticEvent.
        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("BatB_Storybook_timeSpent_total", sb.ToString(), (double)mTimeOnStoryBook);
    }

    public void AnalyticsStoryBookChapterFromContents()
    {
        mStoryBookChapterFromContents++;

        var sb = new StringBuilder().Append("Opened");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent("BatB_Storybook_chapterSelect_tot", sb.ToString(), mStoryBookChapterFromContents);
    }

    /// <summary>
    /// Each coming-soon realm has its own counter and event name, and the value sent is that
    /// realm's new total.
    /// </summary>
    public void AnalyticsStoryBookComingSoonAccessed(ComingSoonRealm realm)
    {
        string eventName = string.Empty;
        int returnValue = 0;

        switch (realm)
        {
            case ComingSoonRealm.Frozen:
                mComingSoonFrozen++;
                returnValue = mComingSoonFrozen;
                eventName = $"Storybook_Frozen_comingSoon";
                break;
            case ComingSoonRealm.Incredibles:
                mComingSoonIncredibles++;
                returnValue = mComingSoonIncredibles;
                eventName = $"Storybook_Incredibles2_coming";
                break;
            case ComingSoonRealm.WreckItRalph:
                mComingSoonWreckItRalph++;
                returnValue = mComingSoonWreckItRalph;
                eventName = $"Storybook_WreckItRalph2_coming";
                break;
            default:
                break;
        }

        var sb = new StringBuilder().Append("Accessed");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent(eventName, sb.ToString(), returnValue);
    }

    /// <summary>
    /// Keeps no counter. The chapter number goes into both the event name and the value, so chapter
    /// 3 logs BatB_Storybook_comp_chapter_3 with Chapter = 3.
    /// </summary>
    public void AnalyticsStoryBookChapterCompleted(int chapterNumber)
    {
        var sb = new StringBuilder().Append("Chapter");

        CalletorSingleton<CalletorAnalaticsManager>.Get.LogAnalaticEvent($"BatB_Storybook_comp_chapter_{chapterNumber}", sb.ToString(), chapterNumber);
    }

    /// <summary>
    /// Only increments. The total is logged by AnalyticsStoryBookTotalPagesPerSession, which
    /// OnDisable calls.
    /// </summary>
    public void UpdateUnlockedPages()
    {
        mStoryBookPagesUnlocked++;
    }

    private bool IsInStoryBook()
    {
        return CalletorSingleton<GameContextManager>.Get.CurrentContextId == GameContextId.Storybook;
    }
}
