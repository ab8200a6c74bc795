/*
 * Mobile version of the menu manager: it binds only the inventory toggle input, with no escape or
 * task menus, and removes that binding on destroy.
 */
using UnityEngine;

using Brisatec.Inputs;

namespace Brisatec.UI
{
    public class GameMenuManagerMobile : GameMenuManager
    {
        //-------------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
            InputManager.OnInventoryMenuToggle += toggleInventoryMenu;
        }
        //-------------------------------------------------------------------
        protected override void OnDestroy()
        {
            base.OnDestroy();
            InputManager.OnInventoryMenuToggle -= toggleInventoryMenu;
        }
        //-------------------------------------------------------------------
    }
}
