// Stand-in for the Mobile Touch Camera asset (BitBenderGames), in the customised form the game
// calls: the input controller that turns touches into tap, drag, long-tap and pinch events, the
// camera that pans with drags unless a mode locks it, and the helper that glides the camera onto
// a point. There is no touch screen here: the host delivers the player's touches through the
// controller's Raise* methods, one per event.
using System;
using UnityEngine;

namespace BitBenderGames
{
    // Details of a pinch; the game takes them but reads none.
    public class PinchUpdateData
    {
    }

    public class TouchInputController : MonoBehaviour
    {
        public delegate void InputClickDelegate(Vector3 clickPosition, bool isDoubleClick, bool isLongTap);
        public delegate void InputDragStartDelegate(Vector3 pos, bool isLongTap);
        public delegate void DragUpdateDelegate(Vector3 dragPosStart, Vector3 dragPosCurrent, Vector3 correctionOffset);
        public delegate void DragStopDelegate(Vector3 dragStopPos, Vector3 dragFinalMomentum);
        public delegate void Input1PositionDelegate(Vector3 pos);
        public delegate void InputLongTapProgress(float progress);
        public delegate void PinchStartDelegate(Vector3 pinchCenter, float pinchDistance);
        public delegate void PinchUpdateDelegate(Vector3 pinchCenter, float pinchDistance, float pinchStartDistance);
        public delegate void PinchUpdateExtendedDelegate(PinchUpdateData pinchUpdateData);

        public event InputClickDelegate OnInputClick;
        public event InputDragStartDelegate OnDragStart;
        public event DragUpdateDelegate OnDragUpdate;
        public event DragStopDelegate OnDragStop;
        public event Input1PositionDelegate OnFingerDown;
        public event Action OnFingerUp;
        public event InputLongTapProgress OnLongTapProgress;
        public event PinchStartDelegate OnPinchStart;
        public event PinchUpdateDelegate OnPinchUpdate;
        public event PinchUpdateExtendedDelegate OnPinchUpdateExtended;
        public event Action OnPinchStop;

        // Set by the game when the current touch began on a UI area that must not move the
        // camera or tap the scene: until the finger lifts, no drag or click is raised.
        public bool IsInputOnLockedArea { get; set; }

        // A disabled controller, or one on an inactive object, takes no input.
        private bool Listening
        {
            get { return isActiveAndEnabled; }
        }

        public void RaiseFingerDown(Vector3 pos)
        {
            if (Listening && OnFingerDown != null)
            {
                OnFingerDown(pos);
            }
        }

        public void RaiseFingerUp()
        {
            if (!Listening)
            {
                return;
            }
            if (OnFingerUp != null)
            {
                OnFingerUp();
            }
            IsInputOnLockedArea = false;
        }

        public void RaiseInputClick(Vector3 clickPosition, bool isDoubleClick, bool isLongTap)
        {
            if (Listening && !IsInputOnLockedArea && OnInputClick != null)
            {
                OnInputClick(clickPosition, isDoubleClick, isLongTap);
            }
        }

        public void RaiseLongTapProgress(float progress)
        {
            if (Listening && OnLongTapProgress != null)
            {
                OnLongTapProgress(progress);
            }
        }

        public void RaiseDragStart(Vector3 pos, bool isLongTap)
        {
            if (Listening && !IsInputOnLockedArea && OnDragStart != null)
            {
                OnDragStart(pos, isLongTap);
            }
        }

        public void RaiseDragUpdate(Vector3 dragPosStart, Vector3 dragPosCurrent, Vector3 correctionOffset)
        {
            if (Listening && !IsInputOnLockedArea && OnDragUpdate != null)
            {
                OnDragUpdate(dragPosStart, dragPosCurrent, correctionOffset);
            }
        }

        public void RaiseDragStop(Vector3 dragStopPos, Vector3 dragFinalMomentum)
        {
            if (Listening && !IsInputOnLockedArea && OnDragStop != null)
            {
                OnDragStop(dragStopPos, dragFinalMomentum);
            }
        }

        public void RaisePinchStart(Vector3 pinchCenter, float pinchDistance)
        {
            if (Listening && OnPinchStart != null)
            {
                OnPinchStart(pinchCenter, pinchDistance);
            }
        }

        public void RaisePinchUpdate(Vector3 pinchCenter, float pinchDistance, float pinchStartDistance)
        {
            if (Listening && OnPinchUpdate != null)
            {
                OnPinchUpdate(pinchCenter, pinchDistance, pinchStartDistance);
            }
        }

        public void RaisePinchUpdateExtended(PinchUpdateData pinchUpdateData)
        {
            if (Listening && OnPinchUpdateExtended != null)
            {
                OnPinchUpdateExtended(pinchUpdateData);
            }
        }

        public void RaisePinchStop()
        {
            if (Listening && OnPinchStop != null)
            {
                OnPinchStop();
            }
        }
    }

    // The farm camera. A drag pans it, unless a popup (drag mode), the shop, the truck tutorial
    // or the dragging of a scene object holds it still.
    [RequireComponent(typeof(Camera))]
    [RequireComponent(typeof(TouchInputController))]
    public class MobileTouchCamera : MonoBehaviour
    {
        private static MobileTouchCamera instance_;

        private bool dragMode_;
        private bool shopMode_;
        private bool truckTutorialMode_;
        private bool draggingSceneObject_;
        private Vector3 lastDragPos_;

        public static MobileTouchCamera Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = FindObjectOfType<MobileTouchCamera>();
                }
                return instance_;
            }
        }

        public Camera main
        {
            get { return GetComponent<Camera>(); }
        }

        private void Awake()
        {
            instance_ = this;
        }

        // Subscribed after every Awake, so the game's own drag handlers run first and can mark
        // a scene-object drag before the camera would pan.
        private void Start()
        {
            TouchInputController input = GetComponent<TouchInputController>();
            input.OnDragStart += InputDragStart;
            input.OnDragUpdate += InputDragUpdate;
            input.OnDragStop += InputDragStop;
        }

        public void setDragMode(bool b)
        {
            dragMode_ = b;
        }

        public void setShopMode(bool b)
        {
            shopMode_ = b;
        }

        public void setTruckTutorialMode(bool b)
        {
            truckTutorialMode_ = b;
        }

        // The current drag moves a scene object, so the camera stays where it is until it ends.
        public void OnDragSceneObject()
        {
            draggingSceneObject_ = true;
        }

        private void InputDragStart(Vector3 pos, bool isLongTap)
        {
            draggingSceneObject_ = false;
            lastDragPos_ = pos;
        }

        private void InputDragUpdate(Vector3 dragPosStart, Vector3 dragPosCurrent, Vector3 correctionOffset)
        {
            if (!dragMode_ && !shopMode_ && !truckTutorialMode_ && !draggingSceneObject_)
            {
                Camera cam = main;
                Vector3 moved = cam.ScreenToWorldPoint(lastDragPos_) - cam.ScreenToWorldPoint(dragPosCurrent);
                transform.position = transform.position + new Vector3(moved.x, moved.y, 0f);
            }
            lastDragPos_ = dragPosCurrent;
        }

        private void InputDragStop(Vector3 dragStopPos, Vector3 dragFinalMomentum)
        {
            draggingSceneObject_ = false;
        }
    }

    // Glides the camera it sits on until the given world point is at the centre of the view.
    [RequireComponent(typeof(MobileTouchCamera))]
    public class FocusCameraOnItem : MonoBehaviour
    {
        private static FocusCameraOnItem instance_;

        private float transitionDuration_ = 0.5f;
        private bool moving_;
        private Vector3 moveFrom_;
        private Vector3 moveTo_;
        private float moveTime_;

        public static FocusCameraOnItem Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = FindObjectOfType<FocusCameraOnItem>();
                }
                return instance_;
            }
        }

        public float TransitionDuration
        {
            get { return transitionDuration_; }
            set { transitionDuration_ = value; }
        }

        private void Awake()
        {
            instance_ = this;
        }

        public void FocusCameraOnTarget(Vector3 targetPosition)
        {
            moveFrom_ = transform.position;
            moveTo_ = new Vector3(targetPosition.x, targetPosition.y, moveFrom_.z);
            moveTime_ = 0f;
            moving_ = true;
            if (transitionDuration_ <= 0f)
            {
                Arrive();
            }
        }

        // While an object is dragged the view follows it at once.
        public void KeepInFocusDuringDrag(Vector3 targetPosition)
        {
            moving_ = false;
            transform.position = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
        }

        private void Update()
        {
            if (!moving_)
            {
                return;
            }
            moveTime_ += Time.deltaTime;
            if (moveTime_ >= transitionDuration_)
            {
                Arrive();
                return;
            }
            float t = Mathf.SmoothStep(0f, 1f, moveTime_ / transitionDuration_);
            transform.position = Vector3.Lerp(moveFrom_, moveTo_, t);
        }

        private void Arrive()
        {
            moving_ = false;
            transform.position = moveTo_;
        }
    }
}
