using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DevSceneActivities : MonoBehaviour
{
    [SerializeField] private Dropdown _ActivityDropdown;
    [SerializeField] private Dropdown _RealmDropdown;

    // Start is called before the first frame update
    void Start()
    {
        // Set activity dropdown
        string[] names = System.Enum.GetNames(typeof(ActivityID));

        _ActivityDropdown.options = new List<Dropdown.OptionData>();

        _ActivityDropdown.AddOptions(new List<string>(names));

        // Set realm dropdown
        names = System.Enum.GetNames(typeof(RealmID));

        List<string> realms = new List<string>(names);

        // Cinderella has no minigames
        realms.Remove("Cinderella");

        _RealmDropdown.options = new List<Dropdown.OptionData>();

        _RealmDropdown.AddOptions(realms);
    }

    public void OnClickSubmit()
    {
        int selectedRealm = _RealmDropdown.value;

        // Realm 2 is Cinderella, which the list leaves out: entries from 2 on are one realm further
        if (selectedRealm >= (int)RealmID.Cinderella)
        {
            selectedRealm++;
        }

        CalletorSingleton<DevSceneHandler>.Get.OnClickActivityButton((ActivityID)_ActivityDropdown.value, (RealmID)selectedRealm);
    }
}
