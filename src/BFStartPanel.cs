/*
 * Starts battle fishing by showing the wait menu and requesting a login to the HTTP server. A
 * frame timer wraps back to zero once it passes three seconds.
 */
using UnityEngine;

public class BFStartPanel : MonoBehaviour
{
    public GameObject WaitMenu;

    private float fTime;
    private bool OnConnecting;

    void Start()
    {
    }

    void Update()
    {
        fTime += Time.deltaTime;
        if (fTime > 3f) fTime = 0f;
    }

    public void OnStartBattleFishing()
    {
        OnConnecting = true;
        WaitMenu.SetActive(true);
        FHNetworkManager.RequestLoginToHttpServer(true);
    }

    /// <summary>
    /// Quits only on a Yes or Ok result. The dialog callback returns true for every result.
    /// </summary>
    private bool OnExitGame(FH.MessageBox.DialogResult result)
    {
        if (result == FH.MessageBox.DialogResult.Yes || result == FH.MessageBox.DialogResult.Ok)
            Application.Quit();
        return true;
    }

    public void NextIntro()
    {

    }
}
