/*
 * Popup kinds with explicit int codes 0 to 5, so each code stays the same if the members are
 * reordered.
 */
namespace TalviVan
{
    public enum PopupType : int
    {
        SystemPopup = 0,
        SettingPopup = 1,
        JackPotPopup = 2,
        BigWinPopup = 3,
        TriggerFreePopup = 4,
        TotalWinPopup = 5
    }
}
