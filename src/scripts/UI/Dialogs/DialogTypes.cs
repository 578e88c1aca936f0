/*
 * Enumerates dialog button sets and information, warning or error dialog kinds.
 */
namespace UI.Dialogs
{
    public enum DialogButtonType
    {
        OK,
        CANCEL,
        OK_AND_CANCEL
    }

    public enum DialogType
    {
        INFORMATION,
        WARNING,
        ERROR
    }
}
