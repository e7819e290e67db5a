// Stand-in for the billing SDK behind PayManager: every payment answers unpaid unless a test asks otherwise.
using System;
using UnityEngine;

public static class BillingSDK
{
    private static bool answerPaid;

    // For tests only: nothing in the game or the host calls it.
    public static void AnswerPaidForTests(bool paid)
    {
        answerPaid = paid;
    }

    public static void Pay(string productId, Action<bool> onResult)
    {
        Debug.Log("Billing: " + productId + (answerPaid ? " paid" : " not paid"));
        onResult?.Invoke(answerPaid);
    }
}
