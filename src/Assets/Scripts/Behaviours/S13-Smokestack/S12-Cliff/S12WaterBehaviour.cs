/*
 * Controls the cliff pond: how it looks when the scene starts, filling a cup from it, pouring a
 * cup back, and diving into it. Start picks one of three looks from the S12_POND_EMPTY and
 * S12_POND_DIRTY flags, and FillCleanWater lets other code refill an empty pond. Each interaction
 * disables touch and clears behaveIsDone, and the cup coroutines restore both when they finish.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12WaterBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12WaterBehaviour : InteractiveObjectBehaviour {

    private const string BALL_OBJECT_NAME = "ball-on-water";
    public MeshRenderer waterMeshRenderer;
    public Collider waterCollider;
    public Material cleanWaterMaterial;
    public Material dirtyWaterMaterial;
    public GameObject dirtGameObject;
    public CinematicCameraController cccEnterWater;
    public AudioClip fillCupWithWaterAudioClip;
    public TransformLerpAnimation waterLerpAnim;
    public Transform waterEmptyLocation;
    public Transform waterFullLocation;
    public WELVEREX_AudioLoop waterAudioLoop;
    public GameObject underwaterSceneObjects;
    bool behaveIsDone = true;

    void Start() {
        // For an empty pond, the water surface and collider are off, the underwater objects are
        // shown and no water loop plays. Otherwise the loop plays, and the dirty flag picks the
        // material and whether the dirt object is shown.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_EMPTY)) {
            underwaterSceneObjects.SetActive(true);
            waterMeshRenderer.enabled = false;
            waterCollider.enabled = false;
            dirtGameObject.SetActive(false);
        } else {
            underwaterSceneObjects.SetActive(false);
            waterAudioLoop.Play();
            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_DIRTY)) {
                waterMeshRenderer.material = dirtyWaterMaterial;
                dirtGameObject.SetActive(true);
            } else {
                waterMeshRenderer.material = cleanWaterMaterial;
                dirtGameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Resets the surface to waterEmptyLocation, then lerps it to waterFullLocation over duration
    /// seconds, turning back on the renderer and collider that Start turns off for an empty pond.
    /// </summary>
    public void FillCleanWater(float duration) {
        waterAudioLoop.Play();
        waterLerpAnim.Locate(waterEmptyLocation);
        dirtGameObject.SetActive(false);
        waterMeshRenderer.material = cleanWaterMaterial;
        waterMeshRenderer.enabled = true;
        waterCollider.enabled = true;
        waterLerpAnim.Lerp(waterFullLocation, duration);
    }

    public override void Behave() {
        if (behaveIsDone) {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(GoUnderWater());
        }
    }

    public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem) {
        if (behaveIsDone) {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            // An empty cup is filled, and a full cup is poured back.
            if (selectedItem == INVENTORY_ITEM.CUP_EMPTY) {
                StartCoroutine(FillCupWithWater());
            } else if (selectedItem == INVENTORY_ITEM.CUP_WATER) {
                StartCoroutine(EmptyCupOfWater());
            }
        }
    }

    public IEnumerator EmptyCupOfWater() {

        WELVEREX_SoundFxManager.PlaySoundFx(fillCupWithWaterAudioClip, 0.9f, 1f);
        Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CUP_WATER);
        // AddItem returns a duration, and the lock is held until it passes and the game is saved.
        yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.CUP_EMPTY));

        IOManager.SaveGame();

        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
        yield return null;
    }

    IEnumerator FillCupWithWater() {
        
        // Dirty water is refused: the cup is handed back and no item is swapped.
        if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_DIRTY)) {
            Engine.GetDialogBallon().Pop("D12_TAKE_DIRTY_WATER");
            yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
        } else {
			
            WELVEREX_SoundFxManager.PlaySoundFx(fillCupWithWaterAudioClip);
            Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CUP_EMPTY);
            yield return new WaitForSeconds(Engine.GetInventory().AddItem( INVENTORY_ITEM.CUP_WATER));

            // Recorded only on a clean fill, then saved along with the cup swap.
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CUP_WATER_FILLED);

            IOManager.SaveGame();
        }

        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
        yield return null;
    }

    IEnumerator GoUnderWater() {
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccEnterWater);
        // Switches scene 1 s before the camera animation ends, so a 4 s animation changes scene at
        // 3 s. behaveIsDone is not restored because the scene is left.
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 1f);
        Engine.GetSceneManager().ChangeScene(SCENE.UNDERWATER, LOCATION.DEFAULT_LOCATION, true);
    }

}
