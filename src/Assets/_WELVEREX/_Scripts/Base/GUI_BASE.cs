/*
 * Names the GUI sound effects for inventory actions, taps and opening or closing the task panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public enum GUI_SOUND_FX
{
    EXAMINE_INV_ITEM
    ,OPEN_INVENTORY
    ,CLOSE_INVENTORY
    ,CHOOSE_INV_ITEM
    ,REJECT_INV_ITEM
    ,TAP
    ,TASK_PANEL_OPEN
    ,TASK_PANEL_CLOSE
}
