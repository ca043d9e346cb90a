// Stand-in for the app store's in-app purchases: no store is reached. A purchase or a restore
// answers unpaid; only a test's own call to Answer_Paid makes it answer paid.
using System;
using UnityEngine;

public static class Store
{
    static bool paid;

    public static void Answer_Paid(bool value) => paid = value;

    public static string Price(string product) => "$1.99";

    public static void Purchase(string product, Action<bool> done) => Answer("buy", product, done);

    public static void Restore(string product, Action<bool> done) => Answer("restore", product, done);

    static void Answer(string what, string product, Action<bool> done)
    {
        Engine.Print($"store: {what} {product}: {(paid ? "paid" : "unpaid")}");
        done(paid);
    }
}
