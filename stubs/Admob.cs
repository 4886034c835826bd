// Stand-in for the ad plugin: shows no ad, only writes a line naming the ad that the game asked for.
public static class AdmobMIRETRA {
    public static void _showBanner () { System.Console.WriteLine("ad: banner"); }
}

public static class AdmobMIRETRA_Interstitial {
    public static void _showInterstitialImmediately () { System.Console.WriteLine("ad: interstitial"); }
}
