// Stand-in for the store's billing service, not the real one: every purchase answers not paid.
// Only a test's own call may set it to paid; a new launch sets it back.
using System;

public static class Billing
{
    private static bool paid;

    internal static void Reset()
    {
        paid = false;
    }

    public static void SetPaidForTest(bool value)
    {
        paid = value;
    }

    /// <summary>Starts a purchase and reports to the callback whether it was paid.</summary>
    public static void Purchase(string productId, Action<bool> onResult)
    {
        Console.WriteLine("Billing: " + productId + (paid ? " paid" : " not paid"));
        onResult(paid);
    }
}
