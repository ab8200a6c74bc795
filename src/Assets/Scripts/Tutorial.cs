using UnityEngine;
using Brisatec.Inputs;

namespace Brisatec.TutorialSystem
{
    public static class Tutorial
    {
        #region Part 1: rotate the camera
        public static void StartTutorialPart1()
        {
            if (!Engine.IsTutorialEnabled() || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL))
                return;

            InputManager.OnCameraRotationFloat -= onCameraRotation;
            InputManager.OnCameraRotationFloat += onCameraRotation;
        }

        static void onCameraRotation(float horizontal, float vertical)
        {
            // Same conditions under which CameraLookAtRotation turns the camera.
            if (Mathf.Approximately(horizontal + vertical, 0))
                return;
            if (Engine.GetCameraManager().isCameraRotationLocked() || !Engine.IsTouchEnabled())
                return;

            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL);
            StopTutorial();
        }
        #endregion

        public static void StopTutorial()
        {
            InputManager.OnCameraRotationFloat -= onCameraRotation;
        }
    }
}
