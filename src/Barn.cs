using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An animal pen. isState says whether it is built; its name is the kind of pen, which ShopBreed
/// and Harvest switch on. Saved by Save.SaveBarn.
/// </summary>
public class Barn : MonoBehaviour
{
    public bool isState;
    public DateTime timeStart;
    public DateTime timeEnd;
    /// <summary>
    /// Eating time in minutes.
    /// </summary>
    public int spantime;
    public StateBarn state;

    public enum StateBarn
    {
        IsNull,
        IsRun,
        IsFinish,
    }

    public void BuildBarn(string nameC)
    {
        name = nameC;
        isState = true;
        state = StateBarn.IsNull;
        GetComponent<SpriteRenderer>().enabled = true;
    }

    public void EatFoodAnimal(int time)
    {
        timeStart = DateTime.Now;
        timeEnd = timeStart.AddMinutes(time);
        spantime = time;
        RunTime();
    }

    /// <summary>
    /// Polls the wall clock every 0.1 s until timeEnd, as Pacth does, so a time that passed while
    /// the game was closed finishes at once.
    /// </summary>
    public void RunTime()
    {
        state = StateBarn.IsRun;
        InvokeRepeating("StateTime", 0, 0.1f);
    }

    void StateTime()
    {
        if (DateTime.Now >= timeEnd)
        {
            CancelInvoke();
            state = StateBarn.IsFinish;
        }
    }

    void OnMouseUp()
    {
        UIcontroller ui = MonoSingleton<UIcontroller>.instance;
        if (!EventSystem.current.IsPointerOverGameObject() && !ui.isBlock && !ui.isMove)
        {
            if (isState == false)
            {
                MonoSingleton<ShopBreed>.instance.ConfirmBanr(gameObject);
                ui.ShowBarn();
                return;
            }
            switch (state)
            {
                case StateBarn.IsNull:
                    MonoSingleton<ShopBreed>.instance.ConfirnAnimal(gameObject);
                    ui.ShowFeed();
                    break;
                case StateBarn.IsRun:
                    MonoSingleton<DialogTime>.instance.SetTime(timeEnd, new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z));
                    break;
                case StateBarn.IsFinish:
                    MonoSingleton<Harvest>.instance.ConfirmHavest(gameObject, name);
                    MonoSingleton<AudioManager>.instance.Havert();
                    state = StateBarn.IsNull;
                    break;
            }
        }
    }
}
