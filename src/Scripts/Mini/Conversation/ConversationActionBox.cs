using UnityEngine;
using UnityEngine.UI;
using System;


namespace Brisatec.Conversation
{
	public class ConversationActionBox : MonoBehaviour
	{
		public enum ActionBoxId { Box_1 = 1, Box_2 = 2, Box_3 = 3 };

		[SerializeField]
		private ActionBoxId m_actionBoxId;
		[SerializeField]
		private Button m_button;
		[SerializeField]
		private Text m_text;
		[SerializeField]
		private GameObject m_selectPointer;

		private Action m_onAct;

		public int ActionBoxIdNumber
		{
			get { return (int)m_actionBoxId; }
		}

		private void Awake()
		{
			m_button.onClick.AddListener(Act);
		}

		/// <summary>
		/// Shows the box with its dictionary text when the dictionary has the choice and its condition is met.
		/// Returns whether the box is shown.
		/// </summary>
		public bool Init(Action onAct, string dialoguePrefix, FLAG_STATE_ID condition, string dictionaryKey)
		{
			m_onAct = onAct;

			bool isShown = Language.T(dialoguePrefix + dictionaryKey) != "NULL" && Engine.GetGameObjectsState().GetState(condition);
			if (isShown)
			{
				m_text.text = Language.T(dialoguePrefix + dictionaryKey + "_BOX");
			}
			else
			{
				m_text.text = string.Empty;
			}
			gameObject.SetActive(isShown);

			return isShown;
		}

		public void Act()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			if (m_onAct != null)
			{
				m_onAct();
			}
		}

		public void Select()
		{
			m_selectPointer.SetActive(true);
		}

		public void Diselect()
		{
			m_selectPointer.SetActive(false);
		}
	}
}
