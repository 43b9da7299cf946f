/*
 * Ui owns one STA thread with a running message loop and moves every form operation onto it,
 * either waiting (Invoke, WaitUntil) or not (Post). MessageBoxes scans that thread's open forms to
 * answer message boxes and record their texts. LoopbackServer serves HTTP on a loopback port from
 * a background task. Test parallelization is off for the assembly, so tests never share this
 * single UI thread or the global logger at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Browsers.Tests
{
    /// <summary>
    /// One Windows Forms thread for every test, with its message loop running.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Created once by the static initializer on first use of Ui; every Invoke goes through
        /// this control's handle.
        /// </summary>
        private static readonly Control Marshal = StartThread();

        private static Control StartThread()
        {
            Control control = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                control = new Control();
                // Forces the handle into existence on this thread, so Invoke and BeginInvoke
                // marshal here instead of failing.
                control.CreateControl();
                ready.Set();
                // Runs the message loop with no main form, so it never ends by itself; the
                // background flag lets the test process exit anyway.
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Blocks until the control exists, so Marshal is never returned as null.
            ready.Wait();
            return control;
        }

        public static T Invoke<T>(Func<T> action)
        {
            // Control.Invoke returns object, which is cast back to T; an exception thrown by the
            // action reaches the caller.
            return (T)Marshal.Invoke(action);
        }

        public static void Invoke(Action action)
        {
            Marshal.Invoke(action);
        }

        /// <summary>
        /// Starts the action on the UI thread without waiting, for actions that open modal boxes.
        /// </summary>
        public static void Post(Action action)
        {
            Marshal.BeginInvoke(action);
        }

        public static void WaitUntil(Func<bool> condition, int milliseconds = 15000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!Invoke(condition))
            {
                // Fails the test once the deadline has passed. With the default 15000 ms and 50 ms
                // sleeps that is about 300 checks, each run on the UI thread.
                Assert.True(DateTime.UtcNow < deadline, "timed out waiting");
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// Answers the message boxes that open on the UI thread, noting their texts.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer;
        private readonly HashSet<Form> answered = new HashSet<Form>();
        public readonly List<string> Texts = new List<string>();

        public MessageBoxes()
        {
            Answer = DialogResult.OK;
            // A Forms timer created on the UI thread ticks on that thread, where the modal boxes
            // run.
            timer = Ui.Invoke(() => new System.Windows.Forms.Timer { Interval = 100 });
            timer.Tick += (sender, args) =>
            {
                // answered.Add returns false for a box already handled, so each box is read once.
                // ToList copies the list before answering changes the open forms.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm" && answered.Add(form)).ToList())
                {
                    // The box text lives in a private field of the box form and is read by
                    // reflection.
                    Texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    // Setting DialogResult closes the modal box with the current Answer.
                    box.DialogResult = Answer;
                }
            };
            Ui.Invoke(timer.Start);
        }

        public DialogResult Answer { get; set; }

        public void Dispose()
        {
            Ui.Invoke(timer.Dispose);
        }
    }

    /// <summary>
    /// A web server on a free loopback port, answering with the given handler.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LoopbackServer(Action<HttpListenerContext> handler)
            : this(FreePort(), handler)
        {
        }

        public LoopbackServer(int port, Action<HttpListenerContext> handler)
        {
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // Requests are handled one at a time on a single background task.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, which ends the loop.
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    handler(context);
                    // Closed after the handler returns, so handlers only write the body.
                    context.Response.Close();
                }
            });
        }

        public string Url { get; private set; }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is released before returning. A
            // caller can then bind it later, or use it as a port nothing listens on.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static void Write(HttpListenerContext context, string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            // The declared charset matches the UTF-8 bytes written below.
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
