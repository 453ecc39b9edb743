/*
 * Shows short on-screen messages through one shared static instance. Messaage builds a text object
 * under the first Canvas found, attaches a Message component that fades it out, and then passes
 * the text to OnMessageCallback. With append set, it only queues the text and color instead.
 * MessageShow is not a MonoBehaviour, so its Update runs only when called from elsewhere. Each
 * call releases at most one queued message, and only once 0.4 seconds have passed since the last
 * release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


struct MessageStruct
{
    public MessageStruct(string mes , Vector4 color)
    {
        m_Message = mes;
        m_Color = color;
    }
    public string m_Message;
    public Vector4 m_Color;
}

class MessageShow
{

    public static MessageShow Instance = new MessageShow();
    public List<MessageStruct> m_ShowMessageList = new List<MessageStruct>();
    public CallbackString OnMessageCallback;
    private float m_TimeCount;


    public void Update()
    {
        float lMessageSpace = 0.4f;
        m_TimeCount += Time.deltaTime;
        if (m_ShowMessageList.Count > 0 && m_TimeCount > lMessageSpace)
        {
            MessageStruct lMessageStruct = m_ShowMessageList[0];
            Messaage(lMessageStruct.m_Message, lMessageStruct.m_Color, false);
            m_ShowMessageList.Remove(lMessageStruct);
            m_TimeCount = 0;
        }
    }


    public void Messaage(string message)
    {

        // Vector4.one gives opaque white text, shown at once rather than queued.
        Messaage(message, Vector4.one);
    }

    public void Messaage(string message ,Vector4 color, bool append = false)
    {
        if (append)
        {
            m_ShowMessageList.Add(new MessageStruct(message, color));
            return;
        }
        Canvas lCanvas = GameObject.FindObjectOfType<Canvas>();
        // With no Canvas, no text appears, but the callback below still receives the message.
        if (lCanvas)
        {
            GameObject message_object = new GameObject();
            message_object.transform.SetParent(lCanvas.transform);
            RectTransform transform = message_object.AddComponent<RectTransform>();
            transform.sizeDelta = new Vector2(Screen.width, 30);
            transform.localScale = new Vector3(1, 1, 1);
            Text text = message_object.AddComponent<Text>();
            text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            text.alignment = TextAnchor.MiddleCenter;
            text.raycastTarget = false;
            text.color = color;
            Message message_component = message_object.AddComponent<Message>();
            message_component.Text = message;
        }
        if(OnMessageCallback != null)
        {
            OnMessageCallback(message);
        }
    }
}
