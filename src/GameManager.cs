using UnityEngine;

/// <summary>
/// Coins, level and experience. experience counts what was gained in this level; hasexperience is
/// what the level needs. Also keeps the plot whose preview waits for the player's answer.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public int coin = 1000;
    public int level = 1;
    public int experience;
    public int hasexperience = 100;

    GameObject confirm;

    /// <summary>
    /// coin may be negative. Each time experience reaches hasexperience the level goes up, the rest
    /// carries over and the next level needs 100 more.
    /// </summary>
    public void IncreaseCoinAndExperice(int _coin, int _experience, GameObject go)
    {
        coin += _coin;
        experience += _experience;
        while (experience >= hasexperience)
        {
            experience -= hasexperience;
            level++;
            hasexperience += 100;
            MonoSingleton<ShowBoardShop>.instance.ShowBoard();
        }
    }

    public void SubtractCoin(int price)
    {
        coin -= price;
    }

    /// <summary>
    /// Remembers the tapped plot, first cancelling a preview still pending on another plot.
    /// </summary>
    public void ConfirmGameObject(GameObject go)
    {
        if (confirm != null && confirm != go)
        {
            ConfirmClearSprite();
        }
        confirm = go;
    }

    public void ConfirmSprite()
    {
        ConfirmEnd(true);
    }

    public void ConfirmClearSprite()
    {
        ConfirmEnd(false);
    }

    void ConfirmEnd(bool isCheck)
    {
        if (confirm != null)
        {
            confirm.GetComponent<Pacth>().ChangedSpriteEnd(isCheck);
        }
        confirm = null;
    }
}
