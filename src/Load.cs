/*
 * Restores a saved game into the scene's GameManager, pens and plots, but only when a save exists.
 * Pens and plots are matched to saved values by their index among their parent's children, not by
 * name, so the scene must keep the order it had when saved. A pen whose feeding was still running
 * gets its clock poll started again. Each plot hands its four saved states to its own Load.
 */
using System;
using UnityEngine;

/// <summary>
/// Reads back what Save wrote, under the same keys and by the same conventions (bool, DateTime in
/// the current culture, enum names). Runs in Awake, before any Start, so the managers start from
/// the saved progress.
/// </summary>
public class Load : MonoSingleton<Load>
{
    public GameObject Barn;
    public GameObject Patch;

    void Awake()
    {
        // The Coin key marks a save. Without it, every field keeps its starting value, such as
        // 1000 coins and level 1.
        if (PlayerPrefs.HasKey("Coin"))
        {
            LoadGameManager();
            LoadBarn();
            LoadPatch();
        }
    }

    void LoadGameManager()
    {
        MonoSingleton<GameManager>.instance.coin = PlayerPrefs.GetInt("Coin");
        MonoSingleton<GameManager>.instance.level = PlayerPrefs.GetInt("Level");
        MonoSingleton<GameManager>.instance.experience = PlayerPrefs.GetInt("Experience");
        MonoSingleton<GameManager>.instance.hasexperience = PlayerPrefs.GetInt("Hasexperience");
    }

    void LoadBarn()
    {
        for (int i = 0; i < Barn.transform.childCount; i++)
        {
            if (PlayerPrefs.HasKey("BarnName" + i + ""))
            {
                Barn barn = Barn.transform.GetChild(i).GetComponent<Barn>();
                // The saved name is the kind of pen, which Harvest and ShopBreed switch on.
                barn.name = PlayerPrefs.GetString("BarnName" + i + "");
                barn.isState = bool.Parse(PlayerPrefs.GetString("BarnIsState" + i + ""));
                barn.GetComponent<SpriteRenderer>().enabled = barn.isState;
                barn.timeStart = DateTime.Parse(PlayerPrefs.GetString("BarnTimeStart" + i + ""));
                barn.timeEnd = DateTime.Parse(PlayerPrefs.GetString("BarnTimeEnd" + i + ""));
                barn.spantime = PlayerPrefs.GetInt("BarnSpan" + i + "");
                barn.state = (Barn.StateBarn)Enum.Parse(typeof(Barn.StateBarn), PlayerPrefs.GetString("BarnState" + i + ""));
                // Only a running pen needs the poll; a pen saved as IsFinish is ready to harvest
                // at once.
                if (barn.state == global::Barn.StateBarn.IsRun)
                {
                    barn.RunTime();
                }
            }
        }
    }

    void LoadPatch()
    {
        for (int i = 0; i < Patch.transform.childCount; i++)
        {
            GameObject patchInside = Patch.transform.GetChild(i).gameObject;
            for (int j = 0; j < patchInside.transform.childCount; j++)
            {
                // The key is the group index, then the plot index: plot 3 of group 1 is read under
                // keys ending in 1.3.
                string key = i + "." + j;
                if (PlayerPrefs.HasKey("PatchIsPatch" + key))
                {
                    Pacth patch = patchInside.transform.GetChild(j).GetComponent<Pacth>();
                    patch.isPatch = bool.Parse(PlayerPrefs.GetString("PatchIsPatch" + key));
                    // Name, start time and span are read only for a taken plot; an empty one keeps
                    // what it has.
                    if (patch.isPatch)
                    {
                        patch.namePath = PlayerPrefs.GetString("PatchNamePatch" + key);
                        patch.timeStart = DateTime.Parse(PlayerPrefs.GetString("PatchTimeStart" + key));
                        patch.spanTime = PlayerPrefs.GetFloat("PatchSpanTime" + key);
                    }
                    patch.Load(PlayerPrefs.GetString("PatchStatePatch" + key), PlayerPrefs.GetString("PatchStateFood" + key),
                        PlayerPrefs.GetString("PatchStateFruit" + key), PlayerPrefs.GetString("PatchStateDecorate" + key));
                }
            }
        }
    }
}
