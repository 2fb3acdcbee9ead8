using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VallezaFramework
{
    /// <summary>
    /// Drives the scene's objects; its timed tasks run on the engine clock and can be deleted by name
    /// until they have run.
    /// </summary>
    public abstract class SceneComponent : MonoBehaviour
    {
        private readonly Dictionary<string, Coroutine> _tasks = new Dictionary<string, Coroutine>();

        public abstract void StartComponent();

        public abstract void EndComponent();

        protected void DisplayEntity(bool isShow, params string[] entityNames)
        {
            foreach (var entityName in entityNames)
            {
                GetEntity<GameObject>(entityName).SetActive(isShow);
            }
        }

        protected T GetEntity<T>(string entityName) where T : Object
        {
            return ListenerFrameComponent.Find<T>(ListenerFrameComponent.Instance, entityName);
        }

        /// <summary>
        /// Runs the action every delay seconds, count times. onStart and onComplete are not used.
        /// </summary>
        protected void AddTask(string taskName, float delay, int count, Action onStart, Action onComplete, Action action)
        {
            _tasks[taskName] = StartCoroutine(RunTask(taskName, delay, count, action));
        }

        protected void DeleteTask(string taskName)
        {
            if (_tasks.Remove(taskName, out var task))
            {
                StopCoroutine(task);
            }
        }

        private IEnumerator RunTask(string taskName, float delay, int count, Action action)
        {
            for (int i = 1; i <= count; i++)
            {
                yield return new WaitForSeconds(delay);
                // The last run leaves the list first, so the action may add a task of the same name.
                if (i == count)
                {
                    _tasks.Remove(taskName);
                }
                action();
            }
        }
    }
}
