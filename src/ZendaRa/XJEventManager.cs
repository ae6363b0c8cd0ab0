/*
 * Keeps a typed event bus with one multicast EventHandler per event type. Listeners are combined
 * into or removed from that delegate, and a post invokes them all at once on the caller's thread.
 * The delayed post runs as a coroutine on a caller-supplied MonoBehaviour, which owns the timing
 * and is then posted through the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    public class XJEventManager : Singleton<XJEventManager>
    {
        /// <summary>
        /// 游戏中事件的字典
        /// </summary>
        private Dictionary<XJEventType, System.EventHandler> xjEventDictionary;

        public XJEventManager()
        {
            xjEventDictionary = new Dictionary<XJEventType, System.EventHandler>();
        }

        /// <summary>
        /// 添加监听
        /// </summary>
        /// <param name="eventType">监听的类型</param>
        /// <param name="callback">回调</param>
        public void AddListener(XJEventType eventType, System.EventHandler callback)
        {
            if (!xjEventDictionary.ContainsKey(eventType))
            {
                // The first listener creates the entry, and later ones are combined into it.
                // Adding the same callback twice makes it run twice per post.
                xjEventDictionary.Add(eventType, callback);
            }
            else
            {
                xjEventDictionary[eventType] += callback;
            }
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        public void RemoveListener(XJEventType eventType, System.EventHandler callback)
        {
            if (xjEventDictionary.ContainsKey(eventType))
            {
                // Removing a callback that was never added leaves the delegate unchanged. Removing
                // the last one leaves a null value under the key, which the post check treats as
                // having no listeners.
                xjEventDictionary[eventType] -= callback;
            }
            else
            {
                Debug.LogWarning("移除时间回调失败，字典中无此类型事件");
            }
        }
        /// <summary>
        /// 通知发送事件
        /// </summary>
        /// <param name="eventType">发送的时间类型</param>
        /// <param name="sender">发送事件类型的对象</param>
        /// <param name="args">发送时的参数</param>
        public void PostNotification(XJEventType eventType, object sender, EventArgs args)
        {
            if (xjEventDictionary.ContainsKey(eventType) && xjEventDictionary[eventType] != null)
            {
                // Listeners run in the order they were added. An exception from one stops the ones
                // after it from running.
                xjEventDictionary[eventType](sender, args);
            }
            else
            {
                Debug.LogWarning("发送 " + eventType + " 通知失败，无监听者");
            }
        }

        public void PostNotificationDelay(XJEventType eventType, object sender, EventArgs args, MonoBehaviour owner, float delayTime)
        {
            // The delay depends on owner's coroutine, so if owner is disabled or destroyed before
            // the time is up, the event is never posted.
            owner.StartCoroutine(PostNotification(eventType, sender, args, delayTime));
        }

        IEnumerator PostNotification(XJEventType eventType, object sender, EventArgs args, float delayTime)
        {
            // With no delay, the coroutine posts during StartCoroutine itself, before
            // PostNotificationDelay returns.
            if (delayTime > 0)
            {
                yield return new WaitForSeconds(delayTime);
            }

            PostNotification(eventType, sender, args);
        }
        public void RemoveAllListener(XJEventType eventType)
        {
            // Drops every listener for the type at once. Removing a type that has none does
            // nothing.
            xjEventDictionary.Remove(eventType);
        }
    }
}
