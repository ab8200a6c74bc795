/*
 * Makes a character react to the player: a plain interaction plays its dialog, while using an
 * inventory item either dresses the character in a sweater or rejects the item and plays a second
 * dialog. The worn mesh follows the S00_SWEATER_DRESSED flag, which DressSweater sets and
 * SetSkinMesh reads back to restore the right look.
 */
using UnityEngine;

public class CharacterBehaviour : InteractiveObjectBehaviour
{
    [SerializeField]
    private SkinnedMeshRenderer miiSkinnedMeshRenderer;
    [SerializeField]
    private Mesh miiDefaultMesh;
    [SerializeField]
    private Mesh miiSweaterMesh;
    [SerializeField]
    private DialogBehaviour m_DialogBehaviour;
    [SerializeField]
    private DialogBehaviour m_InventoryItemDialogBehaviour;

    private void Start()
    {
        Engine.GetCharacterMotor().IdleEnable();
    }

    public override void Behave()
    {
        m_DialogBehaviour.Behave();
    }

    public void SetSkinMesh()
    {
        // The mesh is assigned only when it differs from the one the flag calls for.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_SWEATER_DRESSED))
        {
            if (miiSkinnedMeshRenderer.sharedMesh != miiSweaterMesh)
            {
                miiSkinnedMeshRenderer.sharedMesh = miiSweaterMesh;
            }
        }
        else
        {
            if (miiSkinnedMeshRenderer.sharedMesh != miiDefaultMesh)
            {
                miiSkinnedMeshRenderer.sharedMesh = miiDefaultMesh;
            }
        }
    }

    public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
    {
        switch (selectedItem)
        {
            case INVENTORY_ITEM.SWEATER:
                // The selection is cleared here instead of rejected, because the sweater is
                // accepted.
                Engine.GetInventory().ResetSelectedItem();
                DressSweater();
                break;

            default:
                StartCoroutine(Engine.GetInventory().RejectSelectedItem());
                m_InventoryItemDialogBehaviour.Behave();
                break;
        }
    }

    private void DressSweater()
    {
        // This guard keeps the achievement, save and analytics steps below from running a second
        // time.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_SWEATER_DRESSED))
        {
            Engine.GetDialogBallon().Pop("DGLOBAL_SWEATER_ALREADY");
            return;
        }

        // set new skin
        miiSkinnedMeshRenderer.sharedMesh = miiSweaterMesh;

        // pop dialog
        Engine.GetDialogBallon().Pop("DGLOBAL_SWEATER_DRESS");

        // Achievement
        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.SWEATER);

        // FlagState
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S00_SWEATER_DRESSED);
        // The flag is set before IOManager.SaveGame, so the saved state records the sweater as
        // worn.
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S25_CONVERSATION_COLD_APPEAR);

        // Save
        IOManager.SaveGame();
        
        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Mountains_WearSweater);
    }
}
