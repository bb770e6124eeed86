/*
 * Writes game progress to PlayerPrefs every 45 seconds, and on demand through SaveGame.
 * GameManager counters go under fixed keys, each barn under keys suffixed with its child index,
 * and each plot under keys suffixed with row and plot index such as "3.7", matching the two-level
 * hierarchy under Patch. Values are stored in their default string forms, so enums become their
 * names, which are the strings Pacth.Load switches on.
 */
using UnityEngine;

public class Save : MonoSingleton<Save>
{
    public GameObject Barn;
    public GameObject Patch;

	void Start ()
    {
        // The first save comes 45 s after Start, then one every 45 s.
        InvokeRepeating("SaveGame",45, 45);
    }

    public void SaveGame()
    {
        SaveGameManager();
        SaveBarn();
        SavePatch();
        PlayerPrefs.Save();
    }

    void SaveGameManager()
    {
        PlayerPrefs.SetInt("Coin", MonoSingleton<GameManager>.instance.coin);
        PlayerPrefs.SetInt("Level", MonoSingleton<GameManager>.instance.level);
        PlayerPrefs.SetInt("Experience", MonoSingleton<GameManager>.instance.experience);
        PlayerPrefs.SetInt("Hasexperience", MonoSingleton<GameManager>.instance.hasexperience);
        PlayerPrefs.Save();
    }

    void SaveBarn()
    {
        for(int i = 0; i < Barn.transform.childCount; i++)
        {
            GameObject go = Barn.transform.GetChild(i).gameObject;
            PlayerPrefs.SetString("BarnName" + i + "", go.gameObject.name);
            PlayerPrefs.SetString("BarnIsState" + i + "", "" + go.GetComponent<Barn>().isState);
            // DateTime values are written in the current culture's default text format, so reading
            // them back must parse with the same culture.
            PlayerPrefs.SetString("BarnTimeStart" + i + "", "" + go.GetComponent<Barn>().timeStart);
            PlayerPrefs.SetString("BarnTimeEnd" + i + "", "" + go.GetComponent<Barn>().timeEnd);
            PlayerPrefs.SetInt("BarnSpan" + i + "", go.GetComponent<Barn>().spantime);
            PlayerPrefs.SetString("BarnState" + i + "", "" + go.GetComponent<Barn>().state);
        }
    }

    void SavePatch()
    {
        for(int i = 0; i < Patch.transform.childCount; i++)
        {
            GameObject patchInside = Patch.transform.GetChild(i).gameObject;            
            for(int j = 0; j < patchInside.transform.childCount; j++)
            {
                GameObject patchChild = patchInside.transform.GetChild(j).gameObject;
                // Written for every plot, while the detail keys below are written only for dug
                // ones. An undug plot keeps whatever details an earlier save left, and Pacth.Load
                // ignores states when isPatch is false.
                PlayerPrefs.SetString("PatchIsPatch" + i +"."+ j + "", "" + patchChild.GetComponent<Pacth>().isPatch);

                if (patchChild.GetComponent<Pacth>().isPatch)
                {
                    PlayerPrefs.SetString("PatchNamePatch" + i + "." + j + "", "" + patchChild.GetComponent<Pacth>().namePath);
                    PlayerPrefs.SetString("PatchTimeStart" + i + "."+j+ "", "" + patchChild.GetComponent<Pacth>().timeStart);
                    PlayerPrefs.SetFloat("PatchSpanTime" + i +"."+j + "", patchChild.GetComponent<Pacth>().spanTime);

                    PlayerPrefs.SetString("PatchStatePatch" + i +"."+j + "", "" + patchChild.GetComponent<Pacth>().sPatch.ToString());
                    PlayerPrefs.SetString("PatchStateFood" + i + "." + j + "", "" + patchChild.GetComponent<Pacth>().sFood);
                    PlayerPrefs.SetString("PatchStateFruit" + i + "." + j + "", "" + patchChild.GetComponent<Pacth>().sFruit);
                    PlayerPrefs.SetString("PatchStateDecorate" + i + "." + j + "", "" + patchChild.GetComponent<Pacth>().sDecorate);
                    PlayerPrefs.Save();

                }
                // Set once the last plot of the last row is written; if that row has no children,
                // the flag is not set here.
                if(i == Patch.transform.childCount-1 && j == patchInside.transform.childCount - 1)
                {
                    MonoSingleton<UIcontroller>.instance.isExit = true;
                }
            }
        }
    }
}
