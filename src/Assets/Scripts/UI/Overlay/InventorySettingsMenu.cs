/*
 * Adds nothing to SettingsMenu, giving the inventory overlay its own type.
 */
using Brisatec.UI;

namespace Brisatec.UI
{
    public class InventorySettingsMenu : SettingsMenu
    {
    }
}
