/*
 * An overlay menu with two toggles that mirror engine settings. Init and Open copy the engine's
 * current values into the toggles. Each toggle change writes the new value back to the engine and
 * saves the settings slot at once. Init must run before use, because it wires the listeners.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
	public class SettingsMenu : OverlayMenu
	{
		[SerializeField]
		private Toggle invertLookAxisToggle;
		[SerializeField]
		private Toggle tapIndicatorToggle;
		[SerializeField]
		protected Button closeButton;

		public override OverlayMenu Init(Action onClose, Action onOpen)
		{
			base.Init(onClose, onOpen);

			// The toggles are synced before listeners are added, so this first assignment cannot
			// trigger a save. In Open the listeners already exist, so a changed value there does
			// save.
			CheckSettings();

			this.invertLookAxisToggle.onValueChanged.AddListener(handleLookAxisInversion);
			this.tapIndicatorToggle.onValueChanged.AddListener(handleTapIndicator);

			this.closeButton.onClick.AddListener(() =>
			{
				this.Close();
			});

			return this;
		}

		public override void Open()
		{
			base.Open();
			CheckSettings();
		}

		public virtual void CheckSettings()
		{
			invertLookAxisToggle.isOn = Engine.GetInvertLookAxis();
			tapIndicatorToggle.isOn = Engine.IsTapIndicatorEnabled();
		}

		private void handleLookAxisInversion(bool isOn)
		{
			Engine.SetInvertLookAxis(isOn);

			IOManager.SaveGame(LEVEL.SETTINGS);
		}

		private void handleTapIndicator(bool isOn)
		{
			Engine.SetTapIndicatorEnabled(isOn);

			IOManager.SaveGame(LEVEL.SETTINGS);
		}
	}
}
