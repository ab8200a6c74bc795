/*
 * Debug panel that shows the screen size every frame and mirrors the touch rotation sensitivity
 * setting in a slider and its label. It can also rebuild a list of per-camera toggle buttons from
 * a template. ToggleDebugWindow flips the panel's visibility.
 */
using System;
using System.Collections.Generic;
using Brisatec.Inputs;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.Debugging
{
	public class DebugWindow:MonoBehaviour
	{
		[SerializeField]
		private GameObject m_Panel;		
		
		[SerializeField]
		private Slider m_Slider;
		
		[SerializeField]
		private Text m_SliderValueText;	
		
		[SerializeField]
		private Text m_ScreenDimensionsText;
		
		[SerializeField]
		private Button m_GetCamerasButton;
				
		[SerializeField]
		private Transform m_CameraButtonsContainer;		
		
		[SerializeField]
		private DebugCameraButton m_DebugCameraButtonTemplate;

		private List<DebugCameraButton> m_DebugCameraButtonList = new List<DebugCameraButton>();
		
		private void Awake()
		{
			Destroy(gameObject);
		}

		private void OnEnable()
		{
			// Rereads the setting on every enable, so the slider shows the current value when the
			// panel is reopened.
			InitTouchRotationSensitivitySlider();
		}

		private void OnDestroy()
		{
			InputManager.OnDebugWindowToggle -= ToggleDebugWindow;
		}

		private void ToggleDebugWindow()
		{
			m_Panel.SetActive(!m_Panel.activeSelf);
		}

		private void Update()
		{
			PrintInformation();
		}

		private void UpdateTouchRotationSensitivity(float value)
		{
			Engine.Settings.InputSettings.TouchRotationSensitivity = value;
			// Displays the stored setting rather than the raw argument, so the label shows what
			// the settings object holds after the assignment.
			m_SliderValueText.text = Engine.Settings.InputSettings.TouchRotationSensitivity.ToString();
		}

		private void InitTouchRotationSensitivitySlider()
		{
			m_Slider.value = Engine.Settings.InputSettings.TouchRotationSensitivity;
			m_SliderValueText.text = m_Slider.value.ToString();
		}

		private void PrintInformation()
		{
			m_ScreenDimensionsText.text = String.Format("w:{0} x h:{1}", Screen.width, Screen.height);	
		}

		private void GetCameras()
		{
			foreach (var debugCameraButton in m_DebugCameraButtonList)
			{
				Destroy(debugCameraButton.gameObject);
			}
			m_DebugCameraButtonList.Clear();
			
			// FindObjectsOfType returns only active cameras, so a camera switched off by its
			// button gets no button on the next rebuild.
			var gameviewCamera = GameObject.FindObjectsOfType<Camera>();

			foreach (var camera in gameviewCamera)
			{
				m_DebugCameraButtonList.Add(Instantiate(m_DebugCameraButtonTemplate, m_CameraButtonsContainer).Init(camera));
			}
		}
	}
}
