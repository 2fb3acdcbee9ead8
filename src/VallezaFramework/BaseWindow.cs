using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VallezaFramework
{
    /// <summary>
    /// A view. InitView and InitListener run once, when the frame registers it at the start; Init runs
    /// at every show, and OnViewHide at every hide.
    /// </summary>
    public abstract class BaseWindow : MonoBehaviour
    {
        public abstract void Init();

        protected abstract void InitView();

        protected abstract void InitListener();

        /// <summary>
        /// Hides the window; an override unwires here what its Init wired.
        /// </summary>
        public virtual void OnViewHide()
        {
            gameObject.SetActive(false);
        }

        internal void Register()
        {
            InitView();
            InitListener();
        }

        /// <summary>
        /// Sets the field to the object of that name below this window, hidden ones included, or to
        /// its component of the field's type.
        /// </summary>
        protected void BindUi<T>(ref T field, string uiName) where T : Object
        {
            field = ListenerFrameComponent.Find<T>(this, uiName);
        }

        protected void DisPlayObj(bool isShow, GameObject obj)
        {
            obj.SetActive(isShow);
        }

        protected void DisPlayObj(bool isShow, Component component)
        {
            component.gameObject.SetActive(isShow);
        }

        protected void ShowView(Type windowType)
        {
            ListenerFrameComponent.Instance.ShowView(windowType);
        }

        protected void HideThisView()
        {
            OnViewHide();
        }

        protected T GetEntity<T>(string entityName) where T : Object
        {
            return ListenerFrameComponent.Find<T>(ListenerFrameComponent.Instance, entityName);
        }
    }
}
