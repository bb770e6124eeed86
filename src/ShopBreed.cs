/*
 * Handles the barn shop for the barn last passed in. ConfirmBanr or ConfirnAnimal stores that barn
 * in go, and BuildBarn, the feed panels and EatAnimal then act on its Barn component. Building
 * looks up a fixed coin price by barn name, and feeding enables only the feed entry that matches
 * the barn's GameObject name. One of those two methods must run first, because go starts null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopBreed : MonoSingleton<ShopBreed>
{
    public GameObject[] panelFeed;
    public GameObject dialogmessage;
    GameObject go;
    GameManager game;
    
	void Start ()
    {
        game = MonoSingleton<GameManager>.instance;
    }

    public void ConfirmBanr(GameObject barn)
    {
        go = barn.gameObject;
    }

    public void BuildBarn(string nameC)
    {
        // Names with no case do nothing.
        switch (nameC)
        {
            case "Chuongga":
                ConfirmCoin(250,nameC);
                break;
            case "Chuongbo":
                ConfirmCoin(500, nameC);
                break;
            case "Chuonglon":
                ConfirmCoin(750, nameC);
                break;
            case "Chuongtho":
                ConfirmCoin(1000, nameC);
                break;
            case "Chuongcuu":
                ConfirmCoin(1500, nameC);
                break;
            case "Chuongde":
                ConfirmCoin(2000, nameC);
                break;
        }
    }

    /// <summary>
    /// When the balance covers the price, builds the barn and pays in one call, passing -_coin and
    /// 10 experience; otherwise plays the no-gold sound and shows the message at the barn.
    /// </summary>
    void ConfirmCoin(int _coin,string nameC)
    {
        if (MonoSingleton<GameManager>.instance.coin >= _coin)
        {
            go.GetComponent<Barn>().BuildBarn(nameC);
            game.IncreaseCoinAndExperice(-_coin, 10,go.gameObject);
        }
        else
        {
            MonoSingleton<AudioManager>.instance.HetVang();
            dialogmessage.gameObject.SetActive(true);
            dialogmessage.transform.position = go.transform.position;
        }
    }

    /// <summary>
    /// Names with no case leave the feed panels as they were.
    /// </summary>
    public void ConfirnAnimal(GameObject barn)
    {
        go = barn.gameObject;
        switch (go.gameObject.name)
        {
            case "Chuongga":
                ShowFeedAnimal(0);
                break;
            case "Chuongbo":
                ShowFeedAnimal(1);
                break;
            case "Chuonglon":
                ShowFeedAnimal(2);
                break;
            case "Chuongtho":
                ShowFeedAnimal(3);
                break;
            case "Chuongcuu":
                ShowFeedAnimal(4);
                break;
            case "Chuongde":
                ShowFeedAnimal(5);
                break;
        }
    }

    void ShowFeedAnimal(int i)
    {
        // Expects at least six entries, in the same order as the names in ConfirnAnimal. Entry i
        // gets its button enabled and child 0 hidden, and every other entry the reverse.
        for(int a = 0; a < 6; a++)
        {
            if(i == a)
            {
                panelFeed[a].transform.GetChild(0).gameObject.SetActive(false);
                panelFeed[a].GetComponent<UnityEngine.UI.Button>().enabled = true;
            }
            else
            {
                panelFeed[a].transform.GetChild(0).gameObject.SetActive(true);
                panelFeed[a].GetComponent<UnityEngine.UI.Button>().enabled = false;
            }
        }
    }

    public void EatAnimal(int time)
    {
        // Passes the value straight to the stored barn.
        go.GetComponent<Barn>().EatFoodAnimal(time);
    }
}
