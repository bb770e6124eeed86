/*
 * Runs one farm plot. A click either previews an action on an undug plot or acts on the plot's
 * current state, and timers started with InvokeRepeating swap sprites as crops and fruit ripen.
 * Food plots cycle through IsNull, IsRun, IsFinish, MakePatch and back to IsNull. Fruit plots loop
 * between IsRun and IsFinish, starting a full new cycle on each harvest, while decoration plots
 * hand their work to the Decorate singleton. ShopPlant.state decides what a click on an undug plot
 * does, and ChangedSpriteEnd or DecorateEnd then completes or cancels that preview. Load rebuilds
 * the state from saved strings, and the public fields are the values Save writes back.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Pacth : MonoBehaviour
{
    /// <summary>
    /// True once the plot is dug or holds a fruit tree or decoration; when false, Load ignores
    /// every state argument and resets the plot with its renderer off.
    /// </summary>
    public bool isPatch;
    public string namePath;
    public DateTime timeStart;
    public DateTime timeEnd;
    /// <summary>
    /// In minutes: every use passes it to AddMinutes or multiplies it by 60 to compare it with
    /// whole seconds.
    /// </summary>
    public float spanTime;

    public StatePatch sPatch;
    public StateFood sFood;
    public StateFruit sFruit;
    public StateDecorate sDecorate;

    float timeFruit;
    /// <summary>
    /// Sprite [0] is shown for StateFood.IsNull, [1] while a crop has just been sown, and [2] for
    /// MakePatch after a harvest.
    /// </summary>
    public Sprite[] confirnFood;
    /// <summary>
    /// Each crop array needs at least two sprites: [0] is shown once less than half the growing
    /// time remains, and [1] when ripe.
    /// </summary>
    public Sprite[] luami;
    public Sprite[] ngo;
    public Sprite[] huongduong1;
    public Sprite[] huongduong2;
    public Sprite[] bapcai;
    public Sprite[] hanh;
    public Sprite[] suplo;
    public Sprite[] carot;
    public Sprite[] bingo;
    public Sprite[] dao;
    /// <summary>
    /// The sprite array of whatever is growing now, read by both timer callbacks.
    /// </summary>
    public Sprite[] mediate;
    int count;

    /// <summary>
    /// Fruit arrays: [0] is the growing tree and [1] the tree once ripe.
    /// </summary>
    public Sprite[] tao;
    public Sprite[] cam;
    public Sprite[] le;
    public Sprite[] sim;
    public Sprite[] oniu;

    /// <summary>
    /// Singletons cached in Start; OnMouseUp and ChangedSpriteEnd read them, so they are null until
    /// Start has run.
    /// </summary>
    ShopPlant plant;
    GameManager game;
    UIcontroller ui;
    DialogTime dialog;
    Harvest havest;

    public enum StatePatch
    {
        Food,
        Decorate,
        Fruit,
    }

    public enum StateFood
    {
        IsNull,
        IsRun,
        IsFinish,
        MakePatch,
    }

    public enum StateFruit
    {
        IsNull,
        IsRun,
        IsFinish,
    }

    public enum StateDecorate
    {
        IsNull,
        IsDecorate,
    }

    void Start ()
    {
        plant = MonoSingleton<ShopPlant>.instance;
        game = MonoSingleton<GameManager>.instance;
        ui = MonoSingleton<UIcontroller>.instance;
        dialog = MonoSingleton<DialogTime>.instance;
        havest = MonoSingleton<Harvest>.instance;
    }

    /// <summary>
    /// Restores the plot from saved state names. It reads namePath, timeStart and spanTime from the
    /// fields rather than from its arguments, so the caller must assign those first. A string that
    /// matches no case leaves the current state. A running crop restarts with only its remaining
    /// time: with spanTime 5 and 120 seconds gone since timeStart, ProcessPlantFood gets (300 -
    /// 120) / 60 = 3 minutes, which also resets timeStart to now and spanTime to 3.
    /// </summary>
    public void Load(string _sPatch,string _sFood,string _sFruit,string _sDecorate)
    {
        if (isPatch)
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            switch (_sPatch)
            {
                case "Food":
                    sPatch = StatePatch.Food;
                    switch (_sFood)
                    {
                        case "IsNull":
                            sFood = StateFood.IsNull;
                            GetComponent<SpriteRenderer>().sprite = confirnFood[0];
                            break;
                        case "IsRun":
                            timeEnd = timeStart.AddMinutes(spanTime);
                            sFood = StateFood.IsRun;
                            TimeSpan time = DateTime.Now.Subtract(timeStart);
                            // Whole seconds elapsed since the saved start, added up from the
                            // TimeSpan parts.
                            int seconds = time.Days * 24*60*60 + time.Hours * 60 * 60 + time.Minutes * 60 + time.Seconds;
                            // The crop ripened while the game was closed. A one-second timer (1/60
                            // minute) lets StateSpriteFood mark it finished and show the ripe
                            // sprite shortly after loading.
                            if (seconds >= spanTime * 60)
                            {
                                ProcessPlantFood(namePath, 1f / 60f);
                            }
                            else
                            {
                                ProcessPlantFood(namePath, (spanTime*60 - seconds)/60);
                            }
                            break;
                        case "IsFinish":
                            sFood = StateFood.IsFinish;
                            // ProcessPlantFood sets sFood back to IsRun, so the plot reads
                            // IsFinish again only after the one-second timer runs out.
                            ProcessPlantFood(namePath, 1f/60f);
                            break;
                        case "MakePatch":
                            sFood = StateFood.MakePatch;
                            GetComponent<SpriteRenderer>().sprite = confirnFood[2];
                            break;
                    }
                    break;
                case "Decorate":
                    switch (_sDecorate)
                    {
                        case "IsNull":
                            sPatch = StatePatch.Decorate;
                            sDecorate = StateDecorate.IsNull;
                            break;
                        case "IsDecorate":
                            sPatch = StatePatch.Decorate;
                            sDecorate = StateDecorate.IsDecorate;
                            MonoSingleton<Decorate>.instance.Load(gameObject,namePath);
                            break;
                    }
                    break;
                case "Fruit":
                    sPatch = StatePatch.Fruit;
                    switch (_sFruit)
                    {
                        case "IsNull":
                            break;
                        case "IsRun":
                            timeEnd = timeStart.AddMinutes(spanTime);
                            sFruit = StateFruit.IsRun;
                            TimeSpan time = DateTime.Now.Subtract(timeStart);
                            int seconds = time.Days * 24 * 60 * 60 + time.Hours * 60 * 60 + time.Minutes * 60 + time.Seconds;
                            // With spanTime 10 and 240 seconds elapsed, 6 minutes are passed on,
                            // so the tree still ripens 10 minutes after the saved start.
                            if (seconds >= spanTime * 60)
                            {
                                ProcessPlantFruit(namePath);
                                ChangedSpriteFruit(1f/60f);
                            }
                            else
                            {
                                ProcessPlantFruit(namePath);
                                ChangedSpriteFruit((spanTime*60 - seconds) / 60);
                            }
                            break;
                        case "IsFinish":
                            ProcessPlantFruit(namePath);
                            ChangedSpriteFruit(1f/60f);
                            break;
                    }
                    break;
            }
        }
        else
        {
            // An undug plot gets every state reset to default and its renderer turned off.
            ProcessDelete();
        }
    }

    void OnMouseUp()
    {
        // Clicks are ignored while the pointer is over a UI element or while ui.isBlock or
        // ui.isMove is set.
        if (!EventSystem.current.IsPointerOverGameObject() && !ui.isBlock && !ui.isMove)
        {
            // An undug plot only gets a half-transparent preview here; nothing is charged or
            // marked as dug until ChangedSpriteEnd(true) or DecorateEnd runs.
            if (isPatch == false)
            {
                switch (plant.state)
                {
                    case ShopPlant.StatePlant.None:
                        ProcessPlantPatch();
                        game.ConfirmGameObject(this.gameObject);
                        break;
                    case ShopPlant.StatePlant.Fruit:
                        ProcessPlantFruit(plant.nameObject);
                        ChangedSpriteBegin();
                        game.ConfirmGameObject(this.gameObject);
                        break;
                    case ShopPlant.StatePlant.Decorate:
                        MonoSingleton<Decorate>.instance.PlantDecorate(this.gameObject);
                        break;
                }
                dialog.HideTextTime();
            }
            else
            {
                // In delete mode, a click on any dug plot clears it, whatever it holds.
                if (plant.state == ShopPlant.StatePlant.Delete)
                {
                    ProcessDelete();
                    dialog.HideTextTime();
                }
                else
                {
                    switch (sPatch)
                    {
                        case StatePatch.Food:
                            game.ConfirmGameObject(this.gameObject);
                            switch (sFood)
                            {
                                case StateFood.IsRun:
                                    // Shows the ripening time in a label 0.2 units below the plot.
                                    dialog.SetTime(timeEnd,new Vector3(transform.position.x,transform.position.y-0.2f,transform.position.z));
                                    break;
                                case StateFood.IsNull:
                                    dialog.HideTextTime();
                                    ui.ShowFood();
                                    // Remembers this plot so that the next ShopPlant.PlantFood
                                    // call plants here.
                                    plant.KnowObject(this.gameObject);                                    
                                    break;
                                // Harvesting moves the plot to MakePatch with sprite [2], and the
                                // next click resets it to IsNull, so clearing a crop takes two
                                // clicks.
                                case StateFood.IsFinish:
                                    dialog.HideTextTime();
                                    GetComponent<SpriteRenderer>().sprite = confirnFood[2];
                                    havest.ConfirmHavest(this.gameObject, namePath);
                                    InstanceSlide();
                                    sFood = StateFood.MakePatch;
                                    MonoSingleton<AudioManager>.instance.Havert();
                                    break;
                                case StateFood.MakePatch:
                                    dialog.HideTextTime();
                                    GetComponent<SpriteRenderer>().sprite = confirnFood[0];
                                    havest.ConfirmHavest(this.gameObject,"MakePatch");
                                    sFood = StateFood.IsNull;
                                    InstanceSlide();
                                    MonoSingleton<AudioManager>.instance.Havert();
                                    break;
                            }
                            break;
                        case StatePatch.Fruit:
                            switch (sFruit)
                            {
                                case StateFruit.IsRun:
                                    dialog.SetTime(timeEnd, new Vector3(transform.position.x, transform.position.y-0.2f, transform.position.z));
                                    break;
                                case StateFruit.IsFinish:
                                    // Harvesting a fruit tree resets its sprite to [0] and starts
                                    // a full new spanTime cycle; the tree stays and ripens again.
                                    ProcessPlantFruit(namePath);
                                    ChangedSpriteFruit(spanTime);
                                    havest.ConfirmHavest(this.gameObject,namePath);
                                    MonoSingleton<AudioManager>.instance.Havert();
                                    InstanceSlide();
                                    break;
                            }
                            break;
                        case StatePatch.Decorate:
                            break;
                    }
                }
            }
        }
    }

    void ProcessPlantPatch()
    {
        ChangedSpriteBegin();
        GetComponent<SpriteRenderer>().sprite = confirnFood[0];
    }

    /// <summary>
    /// Starts a food crop that ripens time minutes from now and picks its sprite array by name. A
    /// name with no case still changes namePath, timeStart and spanTime but starts no timer.
    /// </summary>
    public void ProcessPlantFood(string nFood,float time)
    {
        namePath = nFood;
        timeStart = DateTime.Now;
        spanTime = time;
        switch (nFood)
        {
            case "luami":
                ChangedSpriteFood(time, luami);
                break;
            case "ngo":
                ChangedSpriteFood(time, ngo);
                break;
            case "huongduong1":
                ChangedSpriteFood(time, huongduong1);
                break;
            case "huongduong2":
                ChangedSpriteFood(time, huongduong2);
                break;
            case "bapcai":
                ChangedSpriteFood(time, bapcai);
                break;
            case "hanh":
                ChangedSpriteFood(time, hanh);
                break;
            case "suplo":
                ChangedSpriteFood(time, suplo);
                break;
            case "carot":
                ChangedSpriteFood(time, carot);
                break;
            case "bingo":
                ChangedSpriteFood(time, bingo);
                break;
            case "dao":
                ChangedSpriteFood(time, dao);
                break;
        }
    }

    void ChangedSpriteFood(float time,Sprite[] sprite)
    {
        timeEnd = timeStart.AddMinutes(time);
        mediate = sprite;
        count = 0;
        sFood = StateFood.IsRun;
        GetComponent<SpriteRenderer>().sprite = confirnFood[1];
        InvokeRepeating("StateSpriteFood", 0.1f , 0.1f);
    }

    void StateSpriteFood()
    {
        TimeSpan timeRun = timeEnd.Subtract(DateTime.Now);
        // Whole seconds left. TimeSpan parts truncate toward zero, so seconds stays 0 until the
        // end is a full second past, and IsFinish comes about one second after timeEnd.
        int seconds = timeRun.Days * 60 * 60 *24 + timeRun.Hours * 60 * 60 + timeRun.Minutes * 60 + timeRun.Seconds;
        if (seconds < 0)
        {
            GetComponent<SpriteRenderer>().sprite = mediate[1];
            // CancelInvoke with no name stops every Invoke on this component, including a pending
            // Delay.
            CancelInvoke();
            sFood = StateFood.IsFinish;
        }
        else if (seconds < spanTime * 30)
        {
            // The half-grown sprite appears once less than half the span remains: spanTime*30 is
            // half of spanTime*60 seconds, so a 5-minute crop switches with 150 seconds left.
            GetComponent<SpriteRenderer>().sprite = mediate[0];
        }
    }

    /// <summary>
    /// Shows the tree sprite [0] and points mediate at its array. It starts no timer, so
    /// ChangedSpriteFruit must follow for the tree to grow.
    /// </summary>
    public void ProcessPlantFruit(string nFruit)
    {
        namePath = nFruit;
        switch (nFruit)
        {
            case "tao":
                GetComponent<SpriteRenderer>().sprite = tao[0];
                mediate = tao;
                break;
            case "cam":
                GetComponent<SpriteRenderer>().sprite = cam[0];
                mediate = cam;
                break;
            case "le":
                GetComponent<SpriteRenderer>().sprite = le[0];
                mediate = le;
                break;
            case "sim":
                GetComponent<SpriteRenderer>().sprite = sim[0];
                mediate = sim;
                break;
            case "oniu":
                GetComponent<SpriteRenderer>().sprite = oniu[0];
                mediate = oniu;
                break;
        }
    }

    /// <summary>
    /// Ends time minutes from now. timeStart is put spanTime before that end, so a new cycle starts
    /// now and a reload keeps the saved start, and the next save does not postpone ripening.
    /// </summary>
    void ChangedSpriteFruit(float time)
    {
        count = 0;
        // With spanTime 10 and time 10, the start is now; with time 3, the start is 7 minutes ago
        // and timeEnd still lands 3 minutes from now.
        timeStart = DateTime.Now.AddMinutes(time - spanTime);
        timeEnd = timeStart.AddMinutes(spanTime);
        sFruit = StateFruit.IsRun;
        InvokeRepeating("StateSpriteFruit", 0.1f, 0.1f);
    }

    void StateSpriteFruit()
    {
        // Unlike the food timer there is no half-grown step; the tree sprite changes only when it
        // is ripe.
        TimeSpan timeRun = timeEnd.Subtract(DateTime.Now);
        int seconds = timeRun.Days * 24 * 60 * 60 + timeRun.Hours * 60 * 60 + timeRun.Minutes * 60 + timeRun.Seconds;
        if(seconds < 0)
        {
            GetComponent<SpriteRenderer>().sprite = mediate[1];
            CancelInvoke();
            sFruit = StateFruit.IsFinish;
            
        }
    }

    public void ProcessPlantDecorate()
    {
        ChangedSpriteBegin();
    }

    /// <summary>
    /// Sets every state back to its default, stops the plot's timers and hides the renderer, so the
    /// next save records the plot as not dug.
    /// </summary>
    public void ProcessDelete()
    {
        CancelInvoke();
        namePath = string.Empty;
        spanTime = 0;
        sPatch = StatePatch.Food;
        sFood = StateFood.IsNull;
        sFruit = StateFruit.IsNull;
        sDecorate = StateDecorate.IsNull;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<SpriteRenderer>().sprite = null;
        isPatch = false;
    }

    /// <summary>
    /// Half alpha marks a preview; Delay restores full alpha after InstanceSlide.
    /// </summary>
    void ChangedSpriteBegin()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
    }

    /// <summary>
    /// Completes (true) or cancels (false) the preview begun in OnMouseUp, and only acts on a plot
    /// not yet dug. On confirm, a food plot keeps the sprite set by ProcessPlantPatch, while a
    /// fruit plot takes its cycle length in minutes from ShopPlant.time and starts its first full
    /// cycle from now.
    /// </summary>
    public void ChangedSpriteEnd(bool isCheck)
    {
        if (isCheck)
        {
            if (isPatch == false)
            {
                isPatch = true;
                InstanceSlide();
                MonoSingleton<AudioManager>.instance.StartPlant();
                if (plant.state == ShopPlant.StatePlant.None)
                {
                    sPatch = StatePatch.Food;
                }
                if (plant.state == ShopPlant.StatePlant.Fruit)
                {
                    sPatch = StatePatch.Fruit;
                    timeFruit = plant.time;
                    spanTime = timeFruit;
                    ChangedSpriteFruit(timeFruit);
                }
            }
        }
        else
        {
            if (isPatch == false)
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void DecorateEnd()
    {
        isPatch = true;
        sPatch = StatePatch.Decorate;
        sDecorate = StateDecorate.IsDecorate;
        // Charges the price last set through ShopPlant.SEtPrice at the moment the decoration is
        // placed.
        game.SubtractCoin(plant.price);
        InstanceSlide();
    }

    void InstanceSlide()
    {
        // Spawns the SlidePatch prefab from a Resources folder at the plot; after 0.5 s, Delay
        // shows the plot at full opacity.
        GameObject slide = Instantiate(Resources.Load("Prefabs/SlidePatch")) as GameObject;
        slide.transform.position = this.transform.position;
        Invoke("Delay", 0.5f);
    }

    void Delay()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }
}
