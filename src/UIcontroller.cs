using UnityEngine;

/// <summary>
/// Input locks and the shop panels. isMove and isBlock start true, so taps do nothing until
/// StartGame unlocks them.
/// </summary>
public class UIcontroller : MonoSingleton<UIcontroller>
{
    public bool isExit;
    public bool isMove = true;
    public bool isBlock = true;
    public GameObject panelFood;
    public GameObject panelBarn;
    public GameObject panelFeed;

    public void ShowFood()
    {
        ShowPanel(panelFood);
    }

    public void ShowBarn()
    {
        ShowPanel(panelBarn);
    }

    public void ShowFeed()
    {
        ShowPanel(panelFeed);
    }

    void ShowPanel(GameObject panel)
    {
        panel.SetActive(true);
        panel.GetComponent<ScalePanelShop>().ScaleBig();
    }
}
