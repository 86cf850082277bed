/*
 * While focused, drains queued IMGUI events itself: each key-down goes to KeyPressed and a
 * SelectAll command selects all text. The label redraws only when something was consumed; the
 * event data is marked used either way.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CustomInputField : InputField
    {
        private Event m_ProcessingEvent = new Event();
		
		public override void OnUpdateSelected(BaseEventData eventData)
		{
			if (!isFocused)
				return;

			bool consumedEvent = false;
			while (Event.PopEvent(m_ProcessingEvent))
			{
				if (m_ProcessingEvent.rawType == EventType.KeyDown)
				{
					consumedEvent = true;
					KeyPressed(m_ProcessingEvent);
				}

				switch (m_ProcessingEvent.type)
				{
				case EventType.ValidateCommand:
				case EventType.ExecuteCommand:
					switch (m_ProcessingEvent.commandName)
				{
					case "SelectAll":
						SelectAll();
						consumedEvent = true;
						break;
				}
					break;
				}
			}

			if (consumedEvent)
				UpdateLabel();

			eventData.Use();
		}
    }
}
