// Stand-in for the ad service, which can't be had here: it shows no ads, it prints what it would show.
using System;

public static class MyAdvertisement
{
    public static void HideBanner()
    {
        Console.WriteLine("ad: banner hidden");
    }

    public static void ShowFullNormal()
    {
        Console.WriteLine("ad: full-screen ad shown");
    }
}
