using System;
using UnityEngine;

// The start: the home screen, one tap on the gauge button named, and what the game then shows.
public static class Program
{
    public static int Main(string[] args)
    {
        int nRoom = args.Length > 0 ? Array.IndexOf(HomeScene.strRooms, args[0]) : -1;
        if (nRoom < 0)
        {
            Console.WriteLine("Name a room to tap: " + string.Join(", ", HomeScene.strRooms));
            return 1;
        }
        var home = new HomeScene();
        Host.Frames(2);
        Host.Tap(home.goButtons[nRoom]);
        for (int i = 0; i < 100 && Application.nLoadedLevel < 0; i++) Host.Frame();

        Console.WriteLine("gauges: " + string.Join(" ", G_Signal_Data.Instance.TypeByState));
        Console.WriteLine("coins:  " + home.scRoot.txCoin.text);
        Console.WriteLine("mood:   " + G_Signal_Data.Instance.eBabyState);
        Console.WriteLine("scene:  " + Application.nLoadedLevel);
        return 0;
    }
}
