using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Time, prices, connection check and the store link.
/// </summary>
public class MasterControl : MonoBehaviour
{
    public static MasterControl Instance;

    [SerializeField] private ConnectionCheckUI connectionCheckUI;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Hands the current time to callback. The device clock stands in for an online time check.
    /// </summary>
    public IEnumerator GetRealTime(Action<DateTime> callback)
    {
        callback(DateTime.Now);
        yield break;
    }

    /// <summary>
    /// The price at index as text; index 0 is a hint.
    /// </summary>
    public string GetPrice(int index)
    {
        return Controller.Instance.priceData.prices[index].ToString();
    }

    /// <summary>
    /// Shows the check panel for a second, then the no-connection dialog if offline.
    /// </summary>
    public void CheckConnection()
    {
        StartCoroutine(DoCheckConnection());
    }

    private IEnumerator DoCheckConnection()
    {
        connectionCheckUI.Active();
        yield return new WaitForSeconds(1f);
        connectionCheckUI.Close();
        if (Application.internetReachability == NetworkReachability.NotReachable)
            MessagePanel.Instance.GetDialog(DialogType.NoConnectionMessage).Show();
    }

    public void ToStore()
    {
        Application.OpenURL(Controller.GetStoreLink());
    }
}
