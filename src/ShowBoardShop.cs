/*
 * Unlocks shop buttons for the player's level, with each level from 2 to 22 adding a fixed group
 * of decoration, food, fruit and barn items. The checks are independent rather than else-if, so
 * one call unlocks every group at or below the current level, and level 1 unlocks nothing.
 * Unlocking enables an item's Button and hides its child named Panel. Nothing here locks an item
 * again, so a repeated call only repeats the same changes.
 */
using UnityEngine;

public class ShowBoardShop : MonoSingleton<ShowBoardShop>
{
    public GameObject[] decorateShop;
    public GameObject[] foodShop;
    public GameObject[] fruitShop;
    public GameObject[] barnShop;
    GameManager game;

    void Start()
    {
        game = MonoSingleton<GameManager>.instance;
        // Unlocks the items of a level restored by Load.
        ShowBoard();
    }
    /// <summary>
    /// At level 4, for example, the groups for 2, 3 and 4 run, enabling decorateShop 0 to 9,
    /// foodShop 0 and 1, fruitShop 0 and 1, and barnShop 0.
    /// </summary>
    public void ShowBoard()
    {
        if (game.level >= 2)
        {
            // Each array index is read only inside its level's block, so the arrays must hold
            // every index used up to the level reached; from level 15 on, decorateShop needs 47
            // entries.
            GameObject[] go = new GameObject[] { decorateShop[0], decorateShop[1], decorateShop[2], decorateShop[3], fruitShop[0], barnShop[0] };
            ProcessShow(go);
        }
        if (game.level >= 3)
        {
            GameObject[] go = new GameObject[] { decorateShop[4], decorateShop[5], decorateShop[6], decorateShop[7], foodShop[0] };
            ProcessShow(go);
        }
        if (game.level >= 4)
        {
            GameObject[] go = new GameObject[] { decorateShop[8], decorateShop[9], foodShop[1], fruitShop[1] };
            ProcessShow(go);
        }
        if (game.level >= 5)
        {
            GameObject[] go = new GameObject[] { decorateShop[10], decorateShop[11], foodShop[2], barnShop[1] };
            ProcessShow(go);
        }
        if (game.level >= 6)
        {
            GameObject[] go = new GameObject[] { decorateShop[12], decorateShop[13], decorateShop[45], foodShop[3], fruitShop[2] };
            ProcessShow(go);
        }
        if (game.level >= 7)
        {
            GameObject[] go = new GameObject[] { decorateShop[14], decorateShop[15], barnShop[2] };
            ProcessShow(go);
        }
        if (game.level >= 8)
        {
            GameObject[] go = new GameObject[] { decorateShop[16], decorateShop[17], foodShop[4] };
            ProcessShow(go);
        }
        if (game.level >= 9)
        {
            GameObject[] go = new GameObject[] { decorateShop[18], decorateShop[19], foodShop[5], fruitShop[3], barnShop[3] };
            ProcessShow(go);
        }
        if (game.level >= 10)
        {
            GameObject[] go = new GameObject[] { decorateShop[20], decorateShop[21], fruitShop[4] };
            ProcessShow(go);
        }
        if (game.level >= 11)
        {
            GameObject[] go = new GameObject[] { decorateShop[22], decorateShop[23], foodShop[6], barnShop[4] };
            ProcessShow(go);
        }
        if (game.level >= 12)
        {
            GameObject[] go = new GameObject[] { decorateShop[24], decorateShop[25], foodShop[7] };
            ProcessShow(go);
        }
        if (game.level >= 13)
        {
            GameObject[] go = new GameObject[] { decorateShop[26], decorateShop[27], barnShop[5] };
            ProcessShow(go);
        }
        if (game.level >= 14)
        {
            GameObject[] go = new GameObject[] { decorateShop[28], decorateShop[29] };
            ProcessShow(go);
        }
        if (game.level >= 15)
        {
            GameObject[] go = new GameObject[] { decorateShop[30], decorateShop[31], decorateShop[46] };
            ProcessShow(go);
        }
        if (game.level >= 16)
        {
            GameObject[] go = new GameObject[] { decorateShop[32], decorateShop[33] };
            ProcessShow(go);
        }
        if (game.level >= 17)
        {
            GameObject[] go = new GameObject[] { decorateShop[34], decorateShop[35] };
            ProcessShow(go);
        }
        if (game.level >= 18)
        {
            GameObject[] go = new GameObject[] { decorateShop[36], decorateShop[37] };
            ProcessShow(go);
        }
        if (game.level >= 19)
        {
            GameObject[] go = new GameObject[] { decorateShop[38], decorateShop[39] };
            ProcessShow(go);
        }
        if (game.level >= 20)
        {
            GameObject[] go = new GameObject[] { decorateShop[40], decorateShop[41] };
            ProcessShow(go);
        }
        if (game.level >= 21)
        {
            GameObject[] go = new GameObject[] { decorateShop[42], decorateShop[43] };
            ProcessShow(go);
        }
        if (game.level >= 22)
        {
            GameObject[] go = new GameObject[] { decorateShop[44] };
            ProcessShow(go);
        }
    }

    void ProcessShow(GameObject[] button)
    {
        for (int i = 0; i < button.Length; i++)
        {
            // Each entry needs a Button component and a direct child named Panel, because
            // FindChild only looks at direct children.
            button[i].GetComponent<UnityEngine.UI.Button>().enabled = true;
            button[i].transform.FindChild("Panel").gameObject.SetActive(false);
        }
    }
}
