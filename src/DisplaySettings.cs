/*
 * Toggles the settings panel and then flips GameMaster's flag; both steps read the flag before it
 * changes, so the panel shows exactly when the flag was false.
 */
using UnityEngine;

public class DisplaySettings : MonoBehaviour
{
    [SerializeField]
    private GameObject settingsDialogue;
    public void switchSettings()
    {
        settingsDialogue.SetActive(!GameMaster.gm.isSettingsDialogue());
        GameMaster.gm.setSettingsDialogue(!GameMaster.gm.isSettingsDialogue());
    }
}
