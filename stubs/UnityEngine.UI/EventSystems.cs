// Stand-in for the Unity engine's UnityEngine.EventSystems: the EventSystem with its selected object, select, move and
// submit events sent to the components that implement their handler, and the standalone input module that reads the
// keys and axes (plain: no pointer events).
using System;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public interface IEventSystemHandler { }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public GameObject selectedObject { get { return eventSystem.currentSelectedGameObject; } set { eventSystem.SetSelectedGameObject(value, this); } }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IMoveHandler> moveHandler = (h, e) => h.OnMove((AxisEventData)e);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, e) => h.OnSubmit(e);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, e) => h.OnSelect(e);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, e) => h.OnDeselect(e);

        /// <summary>Calls the functor on each component of the target that implements T and is active and enabled; true when one did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (!target) return false;
            bool handled = false;
            foreach (var h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) { functor(h, eventData); handled = true; }
            return handled;
        }
    }

    /// <summary>
    /// Through IRectComponent, adding any UIBehaviour here, an EventSystem or input module
    /// included, swaps the object's Transform for a RectTransform; in Unity an EventSystem can sit
    /// on a plain Transform.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour, IRectComponent { }

    public class EventSystem : UIBehaviour
    {
        GameObject selected;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get { return selected; } }
        public GameObject firstSelectedGameObject { get; set; }
        public bool sendNavigationEvents { get; set; } = true;

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, null); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == this.selected) return;
            var data = pointer ?? new BaseEventData(this);
            var old = this.selected;
            this.selected = selected;
            ExecuteEvents.Execute(old, data, ExecuteEvents.deselectHandler);
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        void Start() { if (!selected && firstSelectedGameObject) SetSelectedGameObject(firstSelectedGameObject); }
        void Update()
        {
            var module = GetComponent<BaseInputModule>();
            if (module && module.isActiveAndEnabled) module.Process();
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public abstract void Process();
    }

    public class StandaloneInputModule : BaseInputModule
    {
        int moves;
        float nextMove;
        Vector2 lastMove;

        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;

        /// <summary>Sends a move to the selected object on a press of the axes or arrow keys, repeated while held, and a submit on its key.</summary>
        public override void Process()
        {
            var es = eventSystem;
            if (!es || !es.sendNavigationEvents || !es.currentSelectedGameObject) return;
            var move = new Vector2(Read(horizontalAxis, KeyCode.RightArrow, KeyCode.LeftArrow), Read(verticalAxis, KeyCode.UpArrow, KeyCode.DownArrow));
            bool moved = false;
            if (move == Vector2.zero) moves = 0;
            else
            {
                float now = Time.unscaledTime;
                if (Vector2.Dot(move, lastMove) < 0f) moves = 0;
                if (moves == 0 || now >= nextMove - 1e-5f)
                {
                    nextMove = now + (moves == 0 ? repeatDelay : 1f / inputActionsPerSecond);
                    moves++;
                    lastMove = move;
                    var dir = Math.Abs(move.x) > Math.Abs(move.y) ? (move.x > 0f ? MoveDirection.Right : MoveDirection.Left) : (move.y > 0f ? MoveDirection.Up : MoveDirection.Down);
                    moved = ExecuteEvents.Execute(es.currentSelectedGameObject, new AxisEventData(es) { moveVector = move, moveDir = dir }, ExecuteEvents.moveHandler);
                }
            }
            // Submit comes only from these three keys, and no cancel event is ever sent; Unity's
            // module reads its submit and cancel buttons through the input manager and also sends
            // cancel events to ICancelHandler.
            if (!moved && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.JoystickButton0)))
                ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.submitHandler);
        }

        static float Read(string axis, KeyCode plus, KeyCode minus)
        {
            float v = Mathf.Clamp(Input.GetAxisRaw(axis) + (Input.GetKey(plus) ? 1f : 0f) - (Input.GetKey(minus) ? 1f : 0f), -1f, 1f);
            return Math.Abs(v) > 0.5f ? v : 0f;
        }
    }
}
