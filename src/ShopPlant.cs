/*
 * Holds what the player last picked in the plant shop (a mode, a name, a time and a price) for
 * Pacth to read on the next click or confirmation. PlantFood is the exception: it acts at once on
 * the plot remembered by KnowObject, so that call must come first.
 */
using UnityEngine;

public class ShopPlant : MonoSingleton<ShopPlant>
{
    public StatePlant state;
    public string nameObject;
    public float time;
    public int size;
    public int price;

    GameObject food;
    EffectSprite effect;
    public enum StatePlant
    {
        None,
        Decorate,
        Fruit,
        Delete,
    }
    void Start ()
    {
        effect = MonoSingleton<EffectSprite>.instance;      
    }

    public void KnowObject(GameObject go)
    {
        food = go.gameObject;
    }

    public void PlantPatch()
    {
        // Returns to plain digging mode and asks the GameManager and Decorate singletons to clear
        // their sprites.
        state = StatePlant.None;
        MonoSingleton<GameManager>.instance.ConfirmClearSprite();
        MonoSingleton<Decorate>.instance.ClearSprite();
    }

    /// <summary>
    /// Growth times are in minutes, because ProcessPlantFood passes them to AddMinutes: luami takes
    /// 1 minute and dao 840, that is 14 hours. An unknown name plays the planting sound but plants
    /// nothing.
    /// </summary>
    public void PlantFood(string nameFood)
    {
        MonoSingleton<AudioManager>.instance.StartPlant();
        switch (nameFood)
        {
            case "luami":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 1);
                break;
            case "ngo":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 5);
                break;
            case "huongduong1":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 20);
                break;
            case "huongduong2":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 45);
                break;
            case "bapcai":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 120);
                break;
            case "hanh":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 300);
                break;
            case "suplo":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 420);
                break;
            case "carot":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 540);
                break;
            case "bingo":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 720);
                break;
            case "dao":
                food.GetComponent<Pacth>().ProcessPlantFood(nameFood, 840);
                break;
        }
    }

    public void PlantFruit(string nameFruit)
    {
        nameObject = nameFruit;
        state = StatePlant.Fruit;
    }

    public void SetTimeFruit(int timeFruit)
    {
        // Read by Pacth.ChangedSpriteEnd as a fruit tree's cycle length in minutes.
        time = timeFruit;
    }

    public void SEtPrice(int priceDecorate)
    {
        price = priceDecorate;
    }

    public void PlantDecorate(string nameDecorate)
    {
        nameObject = nameDecorate;
        state = StatePlant.Decorate;
    }

    public void SetSize(int sizeDecorate)
    {
        size = sizeDecorate;
    }

    public void Delete()
    {
        // Pacth.OnMouseUp checks this mode and clears any dug plot that is clicked.
        state = StatePlant.Delete;
    }
}
