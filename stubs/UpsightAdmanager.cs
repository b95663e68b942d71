// Stand-in for the Upsight (PlayHaven) ad manager component: SendContentRequest logs the placement
// and records it in `requests`.
using System.Collections.Generic;
using UnityEngine;

public class UpsightAdmanager : MonoBehaviour
{
    public List<string> requests = new List<string>();

    public void SendContentRequest(string placement)
    {
        Debug.Log("Upsight: content request " + placement);
        requests.Add(placement);
    }
}
