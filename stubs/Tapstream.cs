// Stand-in for the Tapstream attribution SDK: Create logs and records the session (count and
// account name); nothing is sent anywhere.
using UnityEngine;

public class Tapstream
{
    public class Config { }

    public static int SessionsCreated;
    public static string AccountName;

    public static void Create(string accountName, string developerSecret, Config config)
    {
        SessionsCreated++;
        AccountName = accountName;
        Debug.Log("Tapstream: session created for " + accountName);
    }
}
