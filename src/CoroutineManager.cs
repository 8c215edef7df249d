/*
 * Runs coroutines on one shared component that is attached to the GameManager object on first use,
 * either as fire-and-forget delayed actions or as named coroutines that a later call with the same
 * name replaces or stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace HOF
{
    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager m_Instance;

        public static CoroutineManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Created lazily: the first access adds the component to GameManager's object,
                    // so GameManager.Instance must already exist at that point.
                    m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
                }

                return m_Instance;
            }
        }

        private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

        public void AddCoroutine(string name, IEnumerator action)
        {
            // Stopping the old entry first keeps one running coroutine per name and stops
            // Dictionary.Add below from throwing on a duplicate key.
            RemoveCoroutine(name);
            var coroutine = StartCoroutine(action);
            m_Coroutines.Add(name, coroutine);
        }

        public void RemoveCoroutine(string name)
        {
            if (m_Coroutines.TryGetValue(name, out var value))
            {
                StopCoroutine(value);
                m_Coroutines.Remove(name);
            }
        }

        public void DelayStart(int Frame, Action Action)
        {
            StartCoroutine(Delay(Frame, Action));
        }

        public void DelayStart(float Time, Action Action)
        {
            StartCoroutine(Delay(Time, Action));
        }

        IEnumerator Delay(int Frame, Action Action)
        {
            for (int i = 0; i < Frame; i++)
            {
                yield return null;
            }
            Action();
        }

        IEnumerator Delay(float Time, Action Action)
        {
            yield return new WaitForSeconds(Time);
            Action();
        }
    }
}
