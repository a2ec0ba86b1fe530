// Stand-in for the publisher SDK's exit dialog.
using UnityEngine;

public class ASCSDKInterface
{
    public static ASCSDKInterface Instance { get; } = new ASCSDKInterface();

    public bool IsSupportExit()
    {
        return true;
    }

    public void SDKExit()
    {
        Debug.Log("ASCSDKInterface::Exiting");
        Application.Quit();
    }
}
