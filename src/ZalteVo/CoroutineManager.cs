/*
 * Keeps two ordered lists of per-frame callbacks, one for Update and one for FixedUpdate, each
 * mirrored by a multicast delegate that holds the same callbacks in ascending order. Start adds an
 * entry and either appends it to the delegate or rebuilds the delegate from the sorted list. Each
 * Stop overload removes matching entries from the list and the delegate together, keeping the two
 * in step. This class only builds the delegates, exposes them through onMainUpdate and
 * onMainFixedUpdate and never invokes them itself; the coroutine helpers run everything on
 * ZalteVoSystem.instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace ZalteVo
{
    public static class CoroutineManager
    {
        public enum MainLoop
        {
            Update,
            FixedUpdate
        }

		static List<ActionObject> m_UpdateObjects = new List<ActionObject>();
        static Action m_OnMainUpdate;
        /// <summary>
        /// Holds the Update callbacks in list order; it is null while none are registered.
        /// </summary>
        public static Action onMainUpdate { get { return m_OnMainUpdate; } }

		static List<ActionObject> m_FixedUpdateObjects = new List<ActionObject>();
        static Action m_OnMainFixedUpdate;
        public static Action onMainFixedUpdate { get { return m_OnMainFixedUpdate; } }

        /// <summary>
        /// One registration: the callback, its sort key and an optional label for Stop by name.
        /// </summary>
        class ActionObject
        {
            public Action callback;
            public int order;
            public string name;
            public ActionObject(Action callback, int order, string name)
            {
                this.callback = callback;
                this.order = order;
                this.name = name;
            }
        }
        public static void Start(MainLoop loopType, Action callback, int order = -1, string name = "")
        {
            // A null callback is ignored. Registering the same callback twice adds two entries, so
            // it runs twice per frame.
            if (callback == null) return;
            List<ActionObject> targetObjects = null;
            bool needReSort = false;
            if (loopType == MainLoop.Update)
                targetObjects = m_UpdateObjects;
            if (loopType == MainLoop.FixedUpdate)
                targetObjects = m_FixedUpdateObjects;
            // An order of -1 takes one more than the last entry's order, or 0 on an empty list.
            // Since the list is kept sorted, that is the highest order plus one, so appending
            // keeps it sorted and the delegate can simply be extended; e.g. orders 0, 1 and 5 give
            // the new entry 6.
            if(order == -1)
            {
                order = targetObjects.Count > 0 ? targetObjects[targetObjects.Count - 1].order + 1 : 0;
                needReSort = false;
            }
            else
            {
                // An explicit order may land anywhere, so the list is sorted and the delegate
                // rebuilt from it. List.Sort is not stable, so entries with equal orders can swap
                // their run order.
                needReSort = true;
            }
            targetObjects.Add(new ActionObject(callback, order, name));
            if(needReSort) 
                targetObjects.Sort(delegate (ActionObject a, ActionObject b) { return a.order.CompareTo(b.order); });
            if (loopType == MainLoop.Update)
            {
                if (!needReSort)
                {
                    m_OnMainUpdate += callback;
                }
                else
                {
                    m_OnMainUpdate = null;
                    for(int i = 0; i < targetObjects.Count; i++)
                    {
                        m_OnMainUpdate += targetObjects[i].callback;
                    }
                }
            }
            if (loopType == MainLoop.FixedUpdate)
            {
                if (!needReSort)
                {
                    m_OnMainFixedUpdate += callback;
                }
                else
                {
                    m_OnMainFixedUpdate = null;
                    for (int i = 0; i < targetObjects.Count; i++)
                    {
                        m_OnMainFixedUpdate += targetObjects[i].callback;
                    }
                }



            }
        }

        public static void Stop(MainLoop loopType, Action callback)
        {
            if (callback == null) return;
            List<ActionObject> targetObjects = null;

            if (loopType == MainLoop.Update)
            {
                // Returns early when nothing is registered on this loop. Every matching entry is
                // removed, from the list and the delegate alike, not just the first.
                if (m_OnMainUpdate == null) return;
                targetObjects = m_UpdateObjects;
            }
            if (loopType == MainLoop.FixedUpdate)
            {
                if (m_OnMainFixedUpdate == null) return;
                targetObjects = m_FixedUpdateObjects;
            }
            // Walked backwards so removing an entry does not skip the next one; each -= takes one
            // occurrence of the callback out of the delegate per removed entry.
            for(int i = targetObjects.Count-1; i >= 0; i--)
            {
                ActionObject entry = targetObjects[i];
                if(entry.callback == callback)
                {
                    if (loopType == MainLoop.Update)
                        m_OnMainUpdate -= entry.callback;
                    if (loopType == MainLoop.FixedUpdate)
                        m_OnMainFixedUpdate -= entry.callback;
                    targetObjects.Remove(entry);
                }
            }
        }
        public static void Stop(MainLoop loopType,int order)
        {
            List<ActionObject> targetObjects = null;

            if (loopType == MainLoop.Update)
            {
                if (m_OnMainUpdate == null) return;
                targetObjects = m_UpdateObjects;
            }
            if (loopType == MainLoop.FixedUpdate)
            {
                if (m_OnMainFixedUpdate == null) return;
                targetObjects = m_FixedUpdateObjects;
            }
            // -1 means the highest order in use, since the list is sorted; every entry sharing
            // that order is removed.
            if (order == -1) order = targetObjects[targetObjects.Count - 1].order;
            for (int i = targetObjects.Count - 1; i >= 0; i--)
            {
                ActionObject entry = targetObjects[i];
                if (entry.order == order)
                {
                    if (loopType == MainLoop.Update)
                        m_OnMainUpdate -= entry.callback;
                    if (loopType == MainLoop.FixedUpdate)
                        m_OnMainFixedUpdate -= entry.callback;
                    targetObjects.Remove(entry);
                }
            }

        }
        public static void Stop(MainLoop loopType, string name)
        {
            List<ActionObject> targetObjects = null;

            if (loopType == MainLoop.Update)
            {
                if (m_OnMainUpdate == null) return;
                targetObjects = m_UpdateObjects;
            }
            if (loopType == MainLoop.FixedUpdate)
            {
                if (m_OnMainFixedUpdate == null) return;
                targetObjects = m_FixedUpdateObjects;
            }
            for (int i = targetObjects.Count - 1; i >= 0; i--)
            {
                ActionObject entry = targetObjects[i];
                // Entries registered without a name have "" as their name, so Stop with "" removes
                // all of them.
                if (entry.name == name)
                {
                    if (loopType == MainLoop.Update)
                        m_OnMainUpdate -= entry.callback;
                    if (loopType == MainLoop.FixedUpdate)
                        m_OnMainFixedUpdate -= entry.callback;
                    targetObjects.Remove(entry);
                }
            }

        }

        /// <summary>
        /// Every coroutine runs on ZalteVoSystem.instance and stops if that object is disabled or
        /// destroyed.
        /// </summary>
        public static Coroutine StartCoroutine(IEnumerator iterationResult)
        {
            return ZalteVoSystem.instance.StartCoroutine(iterationResult);
        }
        public static void StopCoroutine(Coroutine routine)
        {
            ZalteVoSystem.instance.StopCoroutine(routine);
        }
        public static void StopCoroutine(IEnumerator iterationResult)
        {
            ZalteVoSystem.instance.StopCoroutine(iterationResult);
        }
        /// <summary>
        /// Runs the callback once after the delay; WaitForSeconds uses scaled time, so a time scale
        /// of 0 holds it back. No handle is returned, so it cannot be cancelled through
        /// StopCoroutine.
        /// </summary>
        public static void InvokeCoroutine(Action callback, float time)
        {
            ZalteVoSystem.instance.StartCoroutine(DelayAction(callback, time));
        }

        static IEnumerator DelayAction(Action callback, float delay)
        {
            yield return new WaitForSeconds(delay);
            callback();
        }
    }


}
