/*
 * Drives the farming game end to end through text commands and checks the scene objects each
 * command leaves behind. Every test starts from a newly built scene with stored preferences wiped,
 * so coins begin at 1000 and no plot, pen or decoration carries over. Helpers chain the player's
 * steps: Started opens the game, Dig feeds Plant, and Play advances the scene clock frame by
 * frame. Time-dependent results are forced either by editing end or start times or by sleeping on
 * the real clock. The save-and-rebuild tests then check what comes back. Parallel runs are off
 * because Console, PlayerPrefs and the save file are shared.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays on a fresh example scene, through the host's commands where the player acts.
/// Growing timers are ended by moving their end time, as the wall clock would.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Clearing stored preferences first keeps a save from an earlier test out of the scene
        // built next.
        PlayerPrefs.DeleteAll();
        Host.BuildScene();
    }

    static GameManager Game => Get<GameManager>("GameManager");

    static T Get<T>(string path) where T : Component => Host.Find(path).GetComponent<T>();

    /// <summary>Runs frames for that many seconds of the scene's clock, without waiting.</summary>
    static void Play(float seconds)
    {
        // Steps one Host.Frame at a time, so the total can slightly overshoot the given seconds.
        for (float time = 0; time < seconds; time += Host.Frame)
            Frames.Step(Host.Frame);
    }

    /// <summary>
    /// Captures what the action writes to the console, then puts the previous writer back so later
    /// output is unaffected.
    /// </summary>
    static string Output(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// The 2.6 seconds cover the start panel's exit, after which the first test finds the panel
    /// gone and input no longer blocked.
    /// </summary>
    static void Started()
    {
        Host.Run("StartGame ButtonStart");
        Play(2.6f);
    }

    /// <summary>
    /// Picks the plot tool, taps to preview and confirms, leaving an empty dug plot.
    /// </summary>
    static Pacth Dig(string path)
    {
        Host.Run("ShopPlant PlantPatch");
        Host.Run("tap " + path);
        Host.Run("GameManager ConfirmSprite");
        return Get<Pacth>(path);
    }

    /// <summary>
    /// The second tap on the dug plot opens the food panel, which the crop choice needs.
    /// </summary>
    static Pacth Plant(string path, string crop)
    {
        Pacth plot = Dig(path);
        Host.Run("tap " + path);
        Host.Run("ShopPlant PlantFood " + crop);
        return plot;
    }

    /// <summary>
    /// Fruit goes straight onto a plot without digging first; a time setting of 1 gives the
    /// one-minute span GrowAFruitTree checks.
    /// </summary>
    static Pacth PlantFruit(string path)
    {
        Host.Run("ShopPlant SetTimeFruit 1");
        Host.Run("ShopPlant PlantFruit tao");
        Host.Run("tap " + path);
        Host.Run("GameManager ConfirmSprite");
        return Get<Pacth>(path);
    }

    /// <summary>
    /// Builds the pen from the empty slot Barn/0; the built pen is then reached at Barn/Chuongga.
    /// </summary>
    static Barn FeedChickens()
    {
        Host.Run("tap Barn/0");
        Host.Run("ShopBreed BuildBarn Chuongga");
        Host.Run("tap Barn/Chuongga");
        Host.Run("ShopBreed EatAnimal 1");
        return Get<Barn>("Barn/Chuongga");
    }

    /// <summary>
    /// A size of 2 makes the decoration cover the tapped tile and the next one in its row, as
    /// PlaceADecoration shows for Patch/1/0 and Patch/1/1.
    /// </summary>
    static void Decorate(string path, int price)
    {
        Host.Run("ShopPlant SetSize 2");
        Host.Run("ShopPlant SEtPrice " + price);
        Host.Run("ShopPlant PlantDecorate decorate5");
        Host.Run("tap " + path);
        Host.Run("Decorate ConfirmDecorate");
    }

    /// <summary>
    /// Unlocked means the button is enabled and its cover child is hidden, and locked means the
    /// reverse; both halves are checked.
    /// </summary>
    static void AssertUnlocked(string button, bool unlocked, string cover = "Panel")
    {
        Assert.Equal(unlocked, Get<Button>(button).enabled);
        Assert.Equal(!unlocked, Host.Find(button + "/" + cover).activeSelf);
    }

    [Fact]
    public void StartGameUnlocksTapsAndZoomsOut()
    {
        // Before the game starts, taps on plots and pen slots must do nothing.
        Host.Run("tap Patch/0/0");
        Host.Run("tap Barn/0");
        Assert.False(Get<SpriteRenderer>("Patch/0/0").enabled);
        Assert.False(Host.Find("PanelBarn").activeSelf);

        Assert.Contains("banner hidden", Output(() => Host.Run("StartGame ButtonStart")));
        Assert.True(Get<StartGame>("StartGame").button == null);
        Assert.Equal("Run", Get<Animator>("PanelStart").trigger);
        Assert.Contains("full-screen", Output(() => Play(2.6f)));
        // Find throws for a path that no longer exists, which shows the start panel was removed
        // rather than hidden.
        Assert.Throws<ArgumentException>(() => Host.Find("PanelStart"));
        Assert.False(Get<UIcontroller>("UIcontroller").isMove);
        Assert.False(Get<UIcontroller>("UIcontroller").isBlock);
        // Three more seconds let the camera zoom out past size 3.
        Play(3);
        Assert.True(Get<Camera>("Camera").orthographicSize > 3);
    }

    [Fact]
    public void DigAPlot()
    {
        Started();
        Host.Run("ShopPlant PlantPatch");
        Host.Run("tap Patch/0/0");
        SpriteRenderer renderer = Get<SpriteRenderer>("Patch/0/0");
        Assert.True(renderer.enabled);
        // A preview is drawn at half alpha and only reaches full alpha within 0.6 seconds of
        // confirming.
        Assert.Equal(0.5f, renderer.color.a);
        Host.Run("GameManager ConfirmSprite");
        Pacth plot = Get<Pacth>("Patch/0/0");
        Assert.True(plot.isPatch);
        Assert.Equal(Pacth.StatePatch.Food, plot.sPatch);
        Assert.Equal(Pacth.StateFood.IsNull, plot.sFood);
        Play(0.6f);
        Assert.Equal(1f, renderer.color.a);
    }

    [Fact]
    public void PreviewCancelledByNoOrByATapElsewhere_WhileADugPlotStays()
    {
        Started();
        Dig("Patch/0/0");
        Host.Run("tap Patch/0/1");
        Host.Run("GameManager ConfirmClearSprite");
        // Tapping Patch/0/3 while Patch/0/2 is previewed cancels that preview; after this, no plot
        // in the three is dug, even though a tap on the dug plot and a confirm follow.
        Host.Run("tap Patch/0/2");
        Host.Run("tap Patch/0/3");
        Assert.False(Get<SpriteRenderer>("Patch/0/2").enabled);
        Host.Run("tap Patch/0/0");
        Host.Run("GameManager ConfirmSprite");
        foreach (string path in new[] { "Patch/0/1", "Patch/0/2", "Patch/0/3" })
        {
            Assert.False(Get<Pacth>(path).isPatch);
            Assert.False(Get<SpriteRenderer>(path).enabled);
        }
        Assert.True(Get<Pacth>("Patch/0/0").isPatch);
        Assert.True(Get<SpriteRenderer>("Patch/0/0").enabled);
    }

    [Fact]
    public void PlantACropAndWatchItGrow()
    {
        Started();
        Pacth plot = Dig("Patch/0/0");
        Host.Run("tap Patch/0/0");
        Assert.True(Host.Find("PanelFood").activeSelf);
        // The panel opens small and grows, so right after opening its scale is between 0.1 and
        // 0.3.
        Assert.InRange(Host.Find("PanelFood").transform.localScale.x, 0.1f, 0.3f);
        Host.Run("ShopPlant PlantFood luami");
        SpriteRenderer renderer = Get<SpriteRenderer>("Patch/0/0");
        Assert.Equal(Pacth.StateFood.IsRun, plot.sFood);
        Assert.Equal("confirnFood1", renderer.sprite.name);
        // Example: luami gets a one-minute span, and the sprite moves from stage 0 to stage 1 once
        // the end time is in the past.
        Assert.Equal(TimeSpan.FromMinutes(1), plot.timeEnd - plot.timeStart);
        plot.timeEnd = DateTime.Now.AddSeconds(20);
        Play(0.2f);
        Assert.Equal("luami0", renderer.sprite.name);
        plot.timeEnd = DateTime.Now.AddSeconds(-2);
        Play(0.2f);
        Assert.Equal("luami1", renderer.sprite.name);
        Assert.Equal(Pacth.StateFood.IsFinish, plot.sFood);
    }

    [Fact]
    public void SeeTheTimeLeft()
    {
        Started();
        Plant("Patch/0/0", "ngo");
        Host.Run("tap Patch/0/0");
        Text text = Get<Text>("DialogTime/Text");
        Assert.True(text.gameObject.activeSelf);
        // The ngo crop shows just under five minutes left, formatted as hours:minutes:seconds.
        Assert.Matches("^0:0[45]:[0-5][0-9]$", text.text);
        Assert.Equal(-0.2f, text.transform.position.y, 3);
        string before = text.text;
        // Sleeping over a second of real time makes the displayed countdown change on the next
        // frame.
        Thread.Sleep(1100);
        Play(Host.Frame);
        Assert.NotEqual(before, text.text);
        Host.Run("tap Patch/1/0");
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void HarvestACrop()
    {
        Started();
        Pacth plot = Plant("Patch/0/0", "luami");
        plot.timeEnd = DateTime.Now.AddSeconds(-2);
        Play(0.2f);
        Host.Run("tap Patch/0/0");
        // Harvest takes coins from 1000 to 1010 and experience to 2, then leaves the plot in
        // MakePatch until it is tapped again.
        Assert.Equal(1010, Game.coin);
        Assert.Equal(2, Game.experience);
        Assert.Equal(Pacth.StateFood.MakePatch, plot.sFood);
        Host.Run("tap Patch/0/0");
        Assert.Equal(Pacth.StateFood.IsNull, plot.sFood);
        // Clearing the harvested plot adds one more experience point, from 2 to 3.
        Assert.Equal(3, Game.experience);
    }

    [Fact]
    public void GrowAFruitTree()
    {
        Started();
        Pacth tree = PlantFruit("Patch/0/1");
        Assert.Equal(Pacth.StatePatch.Fruit, tree.sPatch);
        Assert.Equal(Pacth.StateFruit.IsRun, tree.sFruit);
        Assert.Equal(TimeSpan.FromMinutes(1), tree.timeEnd - tree.timeStart);
        tree.timeEnd = DateTime.Now.AddSeconds(-2);
        Play(0.2f);
        Assert.Equal(Pacth.StateFruit.IsFinish, tree.sFruit);
        Host.Run("tap Patch/0/1");
        // Picking fruit pays 40 coins and restarts the tree with another one-minute span instead
        // of emptying the plot.
        Assert.Equal(1040, Game.coin);
        Assert.Equal(Pacth.StateFruit.IsRun, tree.sFruit);
        Assert.Equal(TimeSpan.FromMinutes(1), tree.timeEnd - tree.timeStart);
    }

    [Fact]
    public void PlaceADecoration()
    {
        Started();
        Decorate("Patch/1/0", 100);
        Assert.Equal(900, Game.coin);
        Assert.Equal("decorate5", Get<SpriteRenderer>("Patch/1/0").sprite.name);
        Assert.Equal(Pacth.StateDecorate.IsDecorate, Get<Pacth>("Patch/1/0").sDecorate);
        Pacth taken = Get<Pacth>("Patch/1/1");
        Assert.True(taken.isPatch);
        Assert.Equal(Pacth.StatePatch.Decorate, taken.sPatch);
        Assert.Equal(Pacth.StateDecorate.IsNull, taken.sDecorate);
    }

    [Fact]
    public void DecorationRefusedForCoinsAndForAFootprintNotFree()
    {
        Started();
        Dig("Patch/0/1");
        // With 5000 as price the decoration costs more than the 1000 coins held, so it is refused
        // and the refusal message is written.
        Assert.Contains("hetvang", Output(() => Decorate("Patch/1/0", 5000)));
        // Patch/0/0 is refused because its second tile, Patch/0/1, is already dug; Patch/1/3 is
        // refused too, and coins stay at 1000.
        Decorate("Patch/0/0", 100);
        Decorate("Patch/1/3", 100);
        Assert.Equal(1000, Game.coin);
        foreach (string path in new[] { "Patch/1/0", "Patch/0/0", "Patch/1/3" })
        {
            Assert.False(Get<Pacth>(path).isPatch);
            Assert.False(Get<SpriteRenderer>(path).enabled);
        }
    }

    [Fact]
    public void ClearAPlot()
    {
        Started();
        Pacth plot = Plant("Patch/0/0", "luami");
        Host.Run("ShopPlant Delete");
        Host.Run("tap Patch/0/0");
        // Even with its end time passed, the deleted crop never finishes; the plot returns to
        // undug.
        plot.timeEnd = DateTime.Now.AddSeconds(-2);
        Play(0.6f);
        Assert.False(plot.isPatch);
        Assert.Equal(Pacth.StateFood.IsNull, plot.sFood);
        Assert.False(Get<SpriteRenderer>("Patch/0/0").enabled);
    }

    [Fact]
    public void BuildAPen()
    {
        Started();
        Host.Run("tap Barn/0");
        Assert.True(Host.Find("PanelBarn").activeSelf);
        Host.Run("ShopBreed BuildBarn Chuongga");
        // Building the pen costs 250 coins and gives 10 experience.
        Assert.Equal(750, Game.coin);
        Assert.Equal(10, Game.experience);
        Assert.True(Get<Barn>("Barn/Chuongga").isState);
        Assert.True(Get<SpriteRenderer>("Barn/Chuongga").enabled);
    }

    [Fact]
    public void PenTooDear_TakesNothingAndShowsTheMessageAtThePen()
    {
        Started();
        Host.Run("tap Barn/1");
        Assert.Contains("hetvang", Output(() => Host.Run("ShopBreed BuildBarn Chuongde")));
        Assert.True(Host.Find("DialogMessage").activeSelf);
        // The refusal message is placed at the pen slot that was tapped, and no coins are taken.
        Assert.Equal(Host.Find("Barn/1").transform.position, Host.Find("DialogMessage").transform.position);
        Assert.Equal(1000, Game.coin);
        Assert.False(Get<Barn>("Barn/1").isState);
    }

    [Fact]
    public void FeedAnimalsAndCollect()
    {
        Started();
        Barn pen = FeedChickens();
        Assert.True(Host.Find("PanelFeed").activeSelf);
        // At the starting level only the first feed slot is unlocked.
        for (int i = 0; i < 6; i++)
            AssertUnlocked("PanelFeed/" + i, i == 0, "Cover");
        Assert.Equal(Barn.StateBarn.IsRun, pen.state);
        Host.Run("tap Barn/Chuongga");
        Assert.True(Host.Find("DialogTime/Text").activeSelf);
        // An end time equal to now is already treated as finished on the next frame.
        pen.timeEnd = DateTime.Now;
        Play(0.2f);
        Assert.Equal(Barn.StateBarn.IsFinish, pen.state);
        Host.Run("tap Barn/Chuongga");
        // Collecting pays 50 coins, from 750 after the pen to 800, and empties the pen.
        Assert.Equal(800, Game.coin);
        Assert.Equal(Barn.StateBarn.IsNull, pen.state);
    }

    [Fact]
    public void AGainCrossingTwoLevelsUnlocksBoth()
    {
        // Gaining 350 experience at once crosses two levels to level 3 with 50 left over, and
        // unlocks the shop items of both levels.
        Game.IncreaseCoinAndExperice(0, 350, null);
        Assert.Equal(3, Game.level);
        Assert.Equal(50, Game.experience);
        Assert.Equal(300, Game.hasexperience);
        foreach (string item in new[] { "decorate0", "fruit0", "barn0", "decorate7", "food0" })
            AssertUnlocked("Shop/" + item, true);
        AssertUnlocked("Shop/food1", false);
    }

    [Fact]
    public void PanelGrowsFromSmallEachTimeItOpensAndShrinksAway()
    {
        ScalePanelShop panel = Get<ScalePanelShop>("PanelFood");
        panel.gameObject.SetActive(true);
        for (int open = 0; open < 2; open++)
        {
            // Opening again from full size must restart at small scale, which the second pass
            // checks.
            panel.ScaleBig();
            Play(Host.Frame);
            Assert.InRange(panel.transform.localScale.x, 0.1f, 0.3f);
            Play(0.4f);
            Assert.True(panel.transform.localScale.x > 0.9f);
        }
        panel.ScaleSmall();
        Play(0.4f);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void BrowseItemsWrappingBothWays()
    {
        // Going back from the first item wraps to item 3, and going forward from item 3 wraps to
        // item 1.
        Host.Run("Items BackTo");
        Assert.Equal("3", Get<Text>("Items/Count").text);
        Assert.True(Host.Find("Items/Item3").activeSelf);
        Assert.False(Host.Find("Items/Item1").activeSelf);
        Host.Run("Items NextTo");
        Assert.Equal("1", Get<Text>("Items/Count").text);
        Assert.True(Host.Find("Items/Item1").activeSelf);
        Assert.False(Host.Find("Items/Item3").activeSelf);
    }

    [Fact]
    public void AutosaveAfter45Seconds()
    {
        // Deleting the save file first means the later check can only see this autosave.
        File.Delete("playerprefs.txt");
        // One step of 45.1 seconds passes the 45-second autosave point.
        Frames.Step(45.1f);
        Assert.Equal("0", PlayerPrefs.GetString("BarnName0"));
        Assert.Equal("False", PlayerPrefs.GetString("PatchIsPatch1.3"));
        Assert.Contains("Coin\t1000", File.ReadAllText("playerprefs.txt"));
        Assert.True(Get<UIcontroller>("UIcontroller").isExit);
    }

    [Fact]
    public void RestoreOnStart()
    {
        Started();
        // Moving this crop's start two minutes back, past its one-minute span, leaves it finished
        // once restored and checked after the sleep.
        Plant("Patch/0/0", "luami").timeStart = DateTime.Now.AddMinutes(-2);
        Plant("Patch/0/1", "ngo");
        PlantFruit("Patch/0/2").timeStart = DateTime.Now.AddSeconds(-30);
        Decorate("Patch/1/0", 100);
        Dig("Patch/1/2");
        Host.Run("ShopPlant Delete");
        Host.Run("tap Patch/1/2");
        FeedChickens();
        // Level is set directly so the restored shop unlocks follow level 6.
        Game.level = 6;
        Host.Run("Save SaveGame");

        Host.BuildScene();
        // Example: 650 is 1000 less 100 for the decoration and 250 for the pen.
        Assert.Equal(650, Game.coin);
        Assert.Equal(6, Game.level);
        Assert.Equal(10, Game.experience);
        Pacth growing = Get<Pacth>("Patch/0/1");
        Assert.Equal(Pacth.StateFood.IsRun, growing.sFood);
        // The ngo crop restores with between 4.5 and 5 minutes left, so the restored end is not
        // reset to a full span.
        Assert.InRange((growing.timeEnd - DateTime.Now).TotalMinutes, 4.5, 5);
        Assert.Equal(Pacth.StateFruit.IsRun, Get<Pacth>("Patch/0/2").sFruit);
        Assert.Equal("tao0", Get<SpriteRenderer>("Patch/0/2").sprite.name);
        Assert.Equal("decorate5", Get<SpriteRenderer>("Patch/1/0").sprite.name);
        // The second decoration tile restores as taken, and the deleted plot restores as undug.
        Assert.Equal(Pacth.StatePatch.Decorate, Get<Pacth>("Patch/1/1").sPatch);
        Assert.True(Get<Pacth>("Patch/1/1").isPatch);
        Assert.False(Get<Pacth>("Patch/1/2").isPatch);
        Barn pen = Get<Barn>("Barn/Chuongga");
        Assert.True(pen.isState);
        Assert.Equal(Barn.StateBarn.IsRun, pen.state);
        Assert.Equal(TimeSpan.FromMinutes(1), pen.timeEnd - pen.timeStart);
        AssertUnlocked("Shop/decorate45", true);
        AssertUnlocked("Shop/decorate14", false);
        Thread.Sleep(2100);
        Play(0.2f);
        Assert.Equal(Pacth.StateFood.IsFinish, Get<Pacth>("Patch/0/0").sFood);

        // A second save and rebuild checks the fruit started 30 seconds back: with a one-minute
        // span, 20 to 30 seconds remain.
        Host.Run("Save SaveGame");
        Host.BuildScene();
        Assert.InRange((Get<Pacth>("Patch/0/2").timeEnd - DateTime.Now).TotalSeconds, 20, 30);
    }

    [Fact]
    public void RestoreOfEmptyHarvestedAndRipePlots_AndOfAPenThatAteWhileClosed()
    {
        Started();
        // This covers each plot state: an empty dug plot, a ripe crop, a harvested crop, a ripe
        // tree and a tree whose start lies past its span.
        Dig("Patch/0/0");
        Pacth ripe = Plant("Patch/0/1", "luami");
        Pacth harvested = Plant("Patch/0/2", "luami");
        Pacth tree = PlantFruit("Patch/1/0");
        PlantFruit("Patch/1/1").timeStart = DateTime.Now.AddMinutes(-2);
        ripe.timeEnd = harvested.timeEnd = tree.timeEnd = DateTime.Now.AddSeconds(-2);
        Play(0.2f);
        Host.Run("tap Patch/0/2");
        // The pen's end is set to now before saving, so it restores already finished.
        FeedChickens().timeEnd = DateTime.Now;
        Host.Run("Save SaveGame");

        Host.BuildScene();
        Assert.Equal(Barn.StateBarn.IsFinish, Get<Barn>("Barn/Chuongga").state);
        Assert.Equal(Pacth.StateFood.IsNull, Get<Pacth>("Patch/0/0").sFood);
        // An empty dug plot and a harvested one each restore their state together with their own
        // sprite.
        Assert.Equal("confirnFood0", Get<SpriteRenderer>("Patch/0/0").sprite.name);
        Assert.Equal(Pacth.StateFood.MakePatch, Get<Pacth>("Patch/0/2").sFood);
        Assert.Equal("confirnFood2", Get<SpriteRenderer>("Patch/0/2").sprite.name);
        // The ripe plot and the trees are checked only after 2.1 seconds of real time and a short
        // play.
        Thread.Sleep(2100);
        Play(0.2f);
        Assert.Equal("luami1", Get<SpriteRenderer>("Patch/0/1").sprite.name);
        Assert.Equal(Pacth.StateFruit.IsFinish, Get<Pacth>("Patch/1/0").sFruit);
        Assert.Equal("tao1", Get<SpriteRenderer>("Patch/1/1").sprite.name);
    }
}
