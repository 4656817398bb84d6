/*
 * Runs a background thread that connects over TCP to a local port, reads UTF-8 text lines and
 * parses each "name:value" line into one of four volatile axis fields that other scripts read from
 * the main thread. Any exception or end of stream disposes the connection, and the thread waits
 * one second and reconnects. The loop has no exit of its own, so quitting the application or
 * destroying the component aborts the thread.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoardClient : MonoBehaviour {

    private const string HOST="192.168.0.158";
    private const int PORT=8081;

    private Thread thread;

    /// <summary>
    /// Volatile so the main thread sees values written by the reader thread; each field keeps the
    /// last received value and starts at 0.
    /// </summary>
    public volatile float hat0x;
    public volatile float hat0y;

    public volatile float hat1x;
    public volatile float hat1y;

    // Use this for initialization
    void Start () {

        thread = new Thread(ThreadFunc);
        thread.Start();

    }

    // Update is called once per frame
    void Update () {

    }

    void OnApplicationQuit() { 
        Debug.Log("Killing threads."); 
        thread.Abort();
    }

    // The same when the component goes without a quit, as when its scene unloads.
    void OnDestroy() {
        thread.Abort();
    }

    private void dbg(string text) {
        Debug.Log("[WiiBalanceBoard-Thingie] " + text);
    }

    private void ThreadFunc() {
        while(true) {
            dbg("starting");
            using (var tcp = new TcpClient()) {
                try {
                    dbg("trying connecting to: tcp:"+HOST+":"+PORT);
                    // Connects to the local machine on PORT; HOST appears only in the log line
                    // above.
                    tcp.Connect("localhost", PORT);

                    // A parse error thrown by ThreadReceivedLine leaves the foreach and lands in
                    // the catch, which drops this connection and starts a new one.
                    foreach (string line in ReadLines(tcp.GetStream(), Encoding.UTF8)) {
                        ThreadReceivedLine(line);
                    }

                } catch (Exception e) {
                    dbg("exception:"+e);
                }
            }
            dbg("restarting connection(println-debug:1)");
            // Waits one second between connection attempts.
            Thread.Sleep(1000);
            dbg("restarting connection(println-debug:2)");
        }

    }

    private void ThreadReceivedLine(string line) {
        Console.WriteLine("rcvd:"+line);

        // For example "hat1y:-0.25" splits into "hat1y" and "-0.25". No colon, or more than one,
        // gives a length other than 2 and throws.
        String[] split = line.Split(':');
        if (split==null) throw new Exception("rcvd, but could not split: "+ line);
        if (split.Length!=2) throw new Exception("rcvd, but split isnt 2 long: "+ split.ToString());


        // The invariant culture makes "." the decimal separator whatever the system locale is.
        float axisValue = Single.Parse(split[1], CultureInfo.InvariantCulture.NumberFormat);

        switch(split[0]) {
        case "hat0x":
            hat0x = axisValue;
            break;
        case "hat0y":
            hat0y = axisValue;
            break;
        
        case "hat1x":
            hat1x = axisValue;
            break;
        case "hat1y":
            hat1y = axisValue;
            break;
        default:
            throw new Exception("rcvd, but unknown gamepad button name: "+split[0]);
        }

    }


    /// <summary>
    /// Yields lines lazily until ReadLine returns null at end of stream; disposing the StreamReader
    /// also closes the network stream it wraps.
    /// </summary>
    IEnumerable<string> ReadLines(Stream source, Encoding encoding)
    {
        using (StreamReader reader = new StreamReader(source, encoding))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
                yield return line;
        }
    }

}
