// Stand-in for the in-app purchase service, which is not rebuilt here. It always answers unpaid:
// ready once init was called, no price, every purchase and restore fails, nothing was bought.
public static class BlackIslandStore
{
    /// <summary>1 when the price is known, -1 when it is not.</summary>
    public static int priceStatus = -1;
    public static string priceFormatted = string.Empty;

    static bool initialized;
    static string latestStatus = string.Empty;

    public static void init() { initialized = true; }

    /// <summary>1 once init was called, -1 before.</summary>
    public static int isReady() { return initialized ? 1 : -1; }

    public static void purchase() { latestStatus = "PURCHASE-FAILED"; }

    public static void restore() { latestStatus = "PURCHASE-RESTORE-FAILED"; }

    public static bool hasPurchased() { return false; }

    public static string getLatestStatus() { return latestStatus; }

    public static void reset()
    {
        initialized = false;
        latestStatus = string.Empty;
    }
}
