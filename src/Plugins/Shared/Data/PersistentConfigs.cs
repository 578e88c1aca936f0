/*
 * Shared enums of named values only, with no logic: sound cues, Firebase mode, view-opened flags,
 * tracked eyes and highlighted voxel faces.
 */
using Data;
using Newtonsoft.Json;
using UnityEngine;
using Formatting = Newtonsoft.Json.Formatting;
namespace Data
{
    public enum SoundType
    {
        KEY,
        REWARD,
        SIMPLE_CLICK,
        ERROR,
        SUCCESS,
        NEUTRAL,
        RECOLOR_MULTI,
        RECOLOR_SINGLE,
        REMOVE_VOXEL,
        ADD_VOXEL,
        IMPOSSIBLE,
        SCREENSHOT,
        CHAT_RECEIVE,
        CHAT_SEND
    }

    public enum FirebaseMode
    {
        RELEASE,
        DEVELOPMENT,
        EMULATOR
    }
    public enum Flag
    {
        START_MENU_OPENED,
        LOGIN_VIEW_OPENED,
        REGISTER_VIEW_OPENED,
        MAIN_MENU_OPENED,
        CREATE_PROJECT_VIEW_OPENED,
        PROJECT_LIBRARY_OPENED,
        TUTORIALS_LIBRARY_OPENED,
        SETTINGS_MENU_OPENED,
        EDITOR_OPENED,
        CLICK_DIALOG_OPENED
    }
    
    public enum TrackedEyes
    {
        LEFT,
        RIGHT,
        BOTH
    }

    public enum HighlightedFace
    {
        FORWARD,
        RIGHT,
        BACKWARD,
        LEFT,
        UP,
        DOWN,
        /// <summary>
        /// NONE comes after the six face directions, so its underlying value is 6, while FORWARD
        /// through DOWN take 0 to 5.
        /// </summary>
        NONE
    }
}
