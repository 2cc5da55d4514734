/*
 * Relays every pointer, selection and submit event that reaches this object to TargetButton's
 * GameObject, so the button reacts as if it had been hit directly. Each of the eight explicitly
 * implemented handlers makes the same ExecuteEvents.Execute call for its own interface and passes
 * the incoming event data along unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityGame.App.Tutorial {
    public class TutorialRaycaster : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, ISubmitHandler {
        /// <summary>
        /// Must be assigned before the first event arrives, because every handler reads
        /// TargetButton.gameObject without a null check.
        /// </summary>
        public Button TargetButton { get; set; }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
            // The data argument of Execute is null because the callback ignores its ev parameter
            // and uses the captured eventData instead, so the button gets the original pointer
            // position and press state.
            ExecuteEvents.Execute<IPointerDownHandler>(TargetButton.gameObject, null, (target, ev) => target.OnPointerDown(eventData));
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
            ExecuteEvents.Execute<IPointerUpHandler>(TargetButton.gameObject, null, (target, ev) => target.OnPointerUp(eventData));
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
            ExecuteEvents.Execute<IPointerClickHandler>(TargetButton.gameObject, null, (target, ev) => target.OnPointerClick(eventData));
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
            ExecuteEvents.Execute<IPointerEnterHandler>(TargetButton.gameObject, null, (target, ev) => target.OnPointerEnter(eventData));
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
            ExecuteEvents.Execute<IPointerExitHandler>(TargetButton.gameObject, null, (target, ev) => target.OnPointerExit(eventData));
        }

        void ISelectHandler.OnSelect(BaseEventData eventData) {
            ExecuteEvents.Execute<ISelectHandler>(TargetButton.gameObject, null, (target, ev) => target.OnSelect(eventData));
        }

        void IDeselectHandler.OnDeselect(BaseEventData eventData) {
            ExecuteEvents.Execute<IDeselectHandler>(TargetButton.gameObject, null, (target, ev) => target.OnDeselect(eventData));
        }

        void ISubmitHandler.OnSubmit(BaseEventData eventData) {
            ExecuteEvents.Execute<ISubmitHandler>(TargetButton.gameObject, null, (target, ev) => target.OnSubmit(eventData));
        }
    }
}
