/*
 * Collects Unity log messages into a static queue of ConsoleMessage entries, each tagged with its
 * type. The handler is attached in Awake and detached in OnDestroy, so it is active only while a
 * Logger exists. Print writes through Debug.Log, so its output comes back through the same handler
 * and is queued as a Log message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum EConsoleType {Log, Assert, Warning, Error, Exception}

public class ConsoleMessage
{
    public EConsoleType Type { get; set; }
    public string Message { get; set; }

    public ConsoleMessage(EConsoleType type, string message)
    {
        Type = type;
        Message = message;
    }
}

public class Logger : MonoBehaviour
{
    /// <summary>
    /// The queue is static, so every Logger instance shares it. Nothing in this class removes
    /// entries from it.
    /// </summary>
    static Queue<ConsoleMessage> MessagesQueue = new Queue<ConsoleMessage>();

    void Awake()
    {
        Application.logMessageReceived += OnLogMessageReceived;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= OnLogMessageReceived;
    }

    void OnLogMessageReceived(string message, string stackTrace, LogType type)
    {
        switch (type)
        {
            case LogType.Log:
                // Only Log messages shorter than 200 characters are kept, while the other types
                // are queued at any length. Stack traces are always dropped.
                if (message.Length < 200)
                    MessagesQueue.Enqueue(new ConsoleMessage(EConsoleType.Log, message));
                break;
            case LogType.Assert:
                MessagesQueue.Enqueue(new ConsoleMessage(EConsoleType.Assert, message));
                break;
            case LogType.Warning:
                MessagesQueue.Enqueue(new ConsoleMessage(EConsoleType.Warning, message));
                break;
            case LogType.Error:
                MessagesQueue.Enqueue(new ConsoleMessage(EConsoleType.Error, message));
                break;
            case LogType.Exception:
                MessagesQueue.Enqueue(new ConsoleMessage(EConsoleType.Exception, message));
                break;
        }
    }

    public static void Print(object message)
    {
        // A null argument logs a fixed notice instead of calling ToString on null.
        if(message == null)
            Debug.Log("Logger: Print was set to null. Console type is Log.");
        else
            Debug.Log(message.ToString());

    }
}
