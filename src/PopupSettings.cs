/*
 * Settings popup that fills the device id and app version labels and syncs the sound toggle on
 * each show. It writes the toggle back to the sound flag and mute state, and opens a help page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSettings : PopupBase
{
    const string UUID_HEAD = "UID: ";
    const string VERSION_HEAD = "Version: ";

    [SerializeField]
    Text textUid;

    [SerializeField]
    Text textVersion;

    [SerializeField]
    Toggle toggleSound;

    protected override void OnShow()
    {
        textUid.text = string.Format("{0}{1}", UUID_HEAD, MWPlatformService.GetUniqueDeviceId());
        textVersion.text = string.Format("{0}{1}", VERSION_HEAD, Application.version);
        toggleSound.isOn = GameInfo.isGameSoundOn;
    }

    protected override void OnShowTweenComplete()
    {
    }

    protected override void OnCloseStart()
    {
    }

    protected override void OnCloseTweenComplete()
    {
    }

    public void OnToggleSound()
    {
        MWLog.Log("OnToggleSound :: " + toggleSound.isOn);
        GameInfo.isGameSoundOn = toggleSound.isOn;
        // Muting follows the flag: on unmutes and off mutes.
        if (GameInfo.isGameSoundOn)
        {
            AudioController.MuteSound(false);
        }
        else
        {
            AudioController.MuteSound(true);
        }
    }

    public void OnClickGotoZendesk()
    {
        // Application.OpenURL hands the address to the platform, which opens it outside the game.
        Application.OpenURL("https://help-desk.example/hc/en-us");
    }
}
