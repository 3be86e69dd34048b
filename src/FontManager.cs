/*
 * A singleton manager reads a saved dyslexic-mode flag from PlayerPrefs and exposes the font, line
 * spacing and mapped font size that text should use in that mode. Enabling or disabling the mode
 * saves the flag and raises the static OnChangeFont event. Every enabled manager subscribes to
 * that event and re-reads the preference, which also updates CurrentLineSpacing. Text is then
 * restyled through ModifyFont, and the caller must supply the text's original size and font so the
 * normal look can be restored.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FontManager : CalletorSingleton<FontManager>
{
    /// <summary>
    /// Used to indicate a change in dyslexia and make sure that the correct
    /// fonts are used for the clinet changes.
    /// </summary>
    public static EventHandler OnChangeFont;

    //keys
    public const string DYSLEXIC_KEY = "dyslexicMode";

    //fonts
    public Font Font;
    public Font DyslexicFont;

    /// <summary>
    /// Each entry maps a normal size to the size used in dyslexic mode. Sizes without an entry stay
    /// unchanged.
    /// </summary>
    public DyslexicFontSizeMap[] DyslexicFontSizes;

    public bool IsDyslexicMode { get; set; }
    public float LineSpacing = 1;
    public float DyslexicLineSpacing = .8f;
    public float CurrentLineSpacing { get; set; }

    //events
    public UnityEvent OnFontChanged;

    //flags
    private bool HasListener = false;

    //lifecycle methods
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Start runs before the first Update, so OnFontChanged exists by the time Update adds the
    /// listener.
    /// </summary>
    void Start()
    {
        ReadPlayerPreference();
        if (OnFontChanged == null)
        {
            OnFontChanged = new UnityEvent();
        }
    }

    void OnEnable()
    {
        OnChangeFont += ChangeFont;
        ReadPlayerPreference();
    }

    void OnDisable()
    {
        OnChangeFont -= ChangeFont;
    }

    void Update()
    {
        if (!HasListener)
        {
            // Removing first keeps ReadPlayerPreference from being registered twice. The flag then
            // limits this to one attempt.
            OnFontChanged.RemoveListener(ReadPlayerPreference);
            OnFontChanged.AddListener(ReadPlayerPreference);
            HasListener = true;
        }
    }

    public void EnableDyslexicFont()
    {
        // Saving immediately keeps the flag across sessions before subscribers re-read it.
        PlayerPrefs.SetInt(Get.GetDyslexicKey(), 1);
        PlayerPrefs.Save();
        if (OnChangeFont != null)
        {
            OnChangeFont(this, EventArgs.Empty);
        }
    }
    public void DisableDyslexicFont()
    {
        PlayerPrefs.SetInt(Get.GetDyslexicKey(), 0);
        PlayerPrefs.Save();
        if (OnChangeFont != null)
        {
            OnChangeFont(this, EventArgs.Empty);
        }
    }
    public void ChangeFont(object sender, EventArgs e)
    {
        ReadPlayerPreference();
    }

    public string GetDyslexicKey()
    {
        return DYSLEXIC_KEY;
    }

    public void ReadPlayerPreference()
    {
        // A missing key reads as 0, so dyslexic mode stays off until it has been enabled once.
        IsDyslexicMode = PlayerPrefs.GetInt(DYSLEXIC_KEY) == 1 ? true : false;
        SwitchLineSpacing(IsDyslexicMode);
    }
    #region FontSize modifying on dyslexic mode=============
    /// <summary>
    /// Get the font size by this font size map model.
    /// According to separated font sizes in dyslexic mode.
    /// Make sure the font-size map is correct set.
    /// </summary>
    /// <returns>The font size.</returns>
    /// <param name="originalTextSize">Original text size.</param>
    public int GetFontSize(int originalTextSize)
    {
        if (IsDyslexicMode)
        {
            // The first entry with a matching size wins. With an entry mapping 14 to 12 in
            // dyslexic mode, 14 gives 12, while 16 with no entry gives 16.
            var isExistsSameMap = DyslexicFontSizes.Any(item => item.FontSize == originalTextSize);
            if (isExistsSameMap)
            {
                return DyslexicFontSizes.First(item => item.FontSize == originalTextSize).DyslexicFontSize;
            }
        }
        return originalTextSize;
    }
    /// <summary>
    /// Modify the font of the text. And set the line spacing.
    /// </summary>
    /// <param name="textToModify"></param>
    public void ModifyFont(Text textToModify, int originalSize, Font originalFont)
    {
        if (IsDyslexicMode)
        {
            textToModify.font = DyslexicFont;
        }
        else
        {
            textToModify.font = originalFont;
        }

        // Spacing and size are set in both modes, so calling this after the mode is turned off
        // restores the normal values.
        textToModify.lineSpacing = CurrentLineSpacing;
        textToModify.fontSize = GetFontSize(originalSize);
    }

    private void SwitchLineSpacing(bool dyslexicMode = false)
    {
        CurrentLineSpacing = (dyslexicMode) ? DyslexicLineSpacing : LineSpacing;
    }

    #endregion
    

    [Serializable]
    public class DyslexicFontSizeMap
    {
        public int FontSize;
        public int DyslexicFontSize;
    }
}
