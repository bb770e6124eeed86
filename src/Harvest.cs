/*
 * Pays out a harvest. The harvested object's name picks a fixed coin and experience reward, which
 * goes to GameManager.IncreaseCoinAndExperice, so a harvest can also raise the level.
 */
using UnityEngine;

/// <summary>
/// Rewards for what was harvested: the longer it grows, the more coins and experience.
/// </summary>
public class Harvest : MonoSingleton<Harvest>
{
    /// <summary>
    /// Barn passes its own name here, the kind of pen it was built as. Names are matched exactly,
    /// case included, and a name that matches no case gives no reward and leaves the game state as
    /// it was.
    /// </summary>
    public void ConfirmHavest(GameObject go, string name)
    {
        GameManager game = MonoSingleton<GameManager>.instance;
        switch (name)
        {
            // Crops, by growing time (luami 1 minute up to dao 14 hours).
            case "luami":
                game.IncreaseCoinAndExperice(10, 2, go);
                break;
            case "ngo":
                game.IncreaseCoinAndExperice(30, 4, go);
                break;
            case "huongduong1":
                game.IncreaseCoinAndExperice(70, 8, go);
                break;
            case "huongduong2":
                game.IncreaseCoinAndExperice(120, 12, go);
                break;
            case "bapcai":
                game.IncreaseCoinAndExperice(250, 20, go);
                break;
            case "hanh":
                // For example, at level 1 with 80 of 100 experience, harvesting hanh adds 550
                // coins and brings experience to 115. The level becomes 2, with 15 carried over
                // and 200 needed for the next level.
                game.IncreaseCoinAndExperice(550, 35, go);
                break;
            case "suplo":
                game.IncreaseCoinAndExperice(750, 45, go);
                break;
            case "carot":
                game.IncreaseCoinAndExperice(950, 55, go);
                break;
            case "bingo":
                game.IncreaseCoinAndExperice(1250, 70, go);
                break;
            case "dao":
                game.IncreaseCoinAndExperice(1450, 80, go);
                break;
            // Fruit trees, in the order the shop unlocks them.
            case "tao":
                game.IncreaseCoinAndExperice(40, 5, go);
                break;
            case "cam":
                game.IncreaseCoinAndExperice(80, 8, go);
                break;
            case "le":
                game.IncreaseCoinAndExperice(120, 12, go);
                break;
            case "sim":
                game.IncreaseCoinAndExperice(180, 16, go);
                break;
            case "oniu":
                game.IncreaseCoinAndExperice(250, 20, go);
                break;
            // Pens, in the order of their price.
            case "Chuongga":
                game.IncreaseCoinAndExperice(50, 5, go);
                break;
            case "Chuongbo":
                game.IncreaseCoinAndExperice(100, 10, go);
                break;
            case "Chuonglon":
                game.IncreaseCoinAndExperice(150, 15, go);
                break;
            case "Chuongtho":
                game.IncreaseCoinAndExperice(200, 20, go);
                break;
            case "Chuongcuu":
                game.IncreaseCoinAndExperice(300, 25, go);
                break;
            case "Chuongde":
                game.IncreaseCoinAndExperice(400, 30, go);
                break;
            // Ploughing a harvested plot back to an empty one.
            case "MakePatch":
                // No coins here, only one experience point.
                game.IncreaseCoinAndExperice(0, 1, go);
                break;
        }
    }
}
