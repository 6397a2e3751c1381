/*
 * Copies Unity error and exception log messages, with a timestamp on every line, into a per-day
 * file inside a fixed subfolder of the user's Documents folder. Awake builds the file name and
 * keeps the object alive across scene loads; OnEnable makes sure the folder exists and subscribes
 * Log to Application.logMessageReceived, and OnDisable unsubscribes. Unity runs Awake before
 * OnEnable, so the file name is set before the first Log call.
 */
using System;
using System.IO;
using UnityEngine;

public class MasterCodeLogging : MonoBehaviour
{
    private string filename = "";

    /// <summary>
    /// Evaluated on each read, so every written line carries the time it was written.
    /// </summary>
    private string output => "[" + DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00") + ":" +
                            DateTime.Now.Second.ToString("00") + "." + DateTime.Now.Millisecond.ToString("000") + "]  >     ";

    public void OnEnable()
    {
        CheckFiles();
        Application.logMessageReceived += Log;
    }

    public void OnDisable()
    {
        Application.logMessageReceived -= Log;
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Day and month are not zero-padded, so day 5 of month 3 gives logs_5_3_ followed by the
        // year. The name is fixed once here, so a session running past midnight keeps writing to
        // the file of the day it started.
        filename = curFile + string.Format("\\logs_{0}_{1}_{2}.mcode", DateTime.Now.Day, DateTime.Now.Month,
            DateTime.Now.Year);
    }

    private static string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    private static string curFile = path + "\\_Ultimate Fishing Simulator 2";

    public static void CheckFiles()
    {
        if (!Directory.Exists(curFile))
        {
            Directory.CreateDirectory(path + "\\_Ultimate Fishing Simulator 2");
        }
    }

    /// <summary>
    /// Messages containing SetDestination are dropped before the file is touched. Every other
    /// message opens the file in append mode, creating it if needed, but only errors and exceptions
    /// write a framed block with the message and stack trace.
    /// </summary>
    public void Log(string logString, string StackTrace, LogType type)
    {
        string message = logString.ToString();

        if (message.Contains("SetDestination"))
            return;
        TextWriter tw = new StreamWriter(filename, true);
if ( type == LogType.Error ||  type == LogType.Exception)
        {
            tw.Write(output + "==============================================================\n");
            tw.Write(output + "============================ ERROR ===========================\n");
            tw.Write(output + message + " at " + StackTrace + "\n");
            tw.Write(output + "============================ ERROR ===========================\n");
            tw.Write(output + "==============================================================\n");
            tw.Write(output + "\n");
        }

        tw.Close();
    }
}
