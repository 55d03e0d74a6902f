/*
 * Base MonoBehaviour for UI windows. Close runs once: it raises Closing and OnClosing and fades
 * out through an optional GuiFader on the same object. InternalClose then calls BeforeDestroy,
 * raises Closed and destroys the object. Hide and Show only fade, leaving the instance alive for
 * DefaultModalWindowState to restore. By default, Escape and outside clicks are forwarded to the
 * menu state machine.
 */
using System;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.Windows.Abstract.Menu;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace DeadlyRun.UI
{
    public class Window : MonoBehaviour
    {
        /// <summary>
        /// Initialized with empty delegates, so raising these events needs no null check.
        /// </summary>
        public event Action Opened = delegate { };
        public event Action Closed = delegate { };
        public event Action Closing = delegate { };

        public UnityEvent OnOpened;
        public UnityEvent OnClosing;

        protected GuiFader Fader;
        
        private bool isClosing;
        protected bool OnNextClickedActionPerformed;

        public void Close()
        {
            // isClosing makes repeat calls during the fade do nothing, and a destroyed object also
            // returns early.
            if (!gameObject || isClosing) return;

            isClosing = true;
            Closing();
            // Listener exceptions are logged rather than thrown, so the fade and destroy still
            // happen.
            try
            {
                OnClosing.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            
            FadeOut(InternalClose);
        }

        public virtual void FadeIn()
        {
            Fader?.FadeIn();
        }

        protected virtual void FadeOut(Action onFinished = null)
        {
            // Without a fader the callback runs at once, so Close destroys the window immediately.
            if (Fader == null)
            {
                onFinished?.Invoke();	
                return;
            }
			
            Fader.FadeOut(onFinished);
        }


        [UsedImplicitly]
        public virtual void Awake ()
        {
            Fader = GetComponent<GuiFader>();
        }

        [UsedImplicitly]
        protected virtual void Start()
        {
            // A failing OnOpened listener is logged, so Start still completes.
            try
            {
                OnOpened.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        [UsedImplicitly]
        public virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnEscPressed();
            }
        }

        public virtual void OnEscPressed()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnEscPressed();
        }

        protected virtual void BeforeDestroy()
        {
        }

        public void OnNextAction()
        {
            // Only the first Next action per window reaches InternalNextAction, because this class
            // never resets the flag.
            if (OnNextClickedActionPerformed) return;

            OnNextClickedActionPerformed = true;
            InternalNextAction();
        }

        protected virtual void InternalNextAction()
        {
        }

        public virtual void OnBackAction()
        {
        }

        public virtual void UpdateNextButton(NextButton nextButton)
        {
        }

        private void InternalClose()
        {
            BeforeDestroy();
            Closed();
            Destroy(gameObject);
        }

        public virtual void OnOutsideClick()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnOutsideClick();
        }

        /// <summary>
        /// Hide window WITHOUT destroing entire instance.
        /// </summary>
        public void Hide()
        {
            Fader?.FadeOut();
        }

        /// <summary>
        /// Restore hidden window.
        /// </summary>
        public virtual void Show()
        {
            Fader?.FadeIn();
        }
    }
}
