using System;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GlobalHooksTest
{
    /// <summary>
    /// This is a one-shot system waitable timer that re-arms itself when AutoReset is set.
    /// </summary>
    public class WaitableTimer : IDisposable
    {
        private IntPtr hTimer;
        private double interval;
        private bool enabled;
        private string timerName;
        private bool disposed;

        private ElapsedEventHandler elapsed;
        private bool resumeSuspended;
        private bool autoReset;
        private ISynchronizeInvoke syncObj;

        [DefaultValue(true)]
        public bool ResumeSuspended
        {
            get { return resumeSuspended; }
            set { resumeSuspended = value; }
        }

        public WaitableTimer()
            : this(100d)
        {
        }

        public WaitableTimer(double interval)
        {
            ResumeSuspended = true;
            enabled = false;
            this.Interval = interval;
            this.AutoReset = true;
            hTimer = IntPtr.Zero;
        }
        ~WaitableTimer()
        {
            Dispose(false);
        }

        [DefaultValue(false)]
        public bool Enabled
        {
            get { return enabled; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (enabled != value)
                {
                    this.enabled = value;
                    if (value)
                    {
                        // We are enabling the timer
                        if (hTimer == IntPtr.Zero)
                        {
                            if (disposed)
                                throw new ObjectDisposedException(this.GetType().Name);

                            int i = 0;
                            timerName = GetType().Name + i.ToString();
                            hTimer = WindowsHelper.WindowsAPI.CreateWaitableTimer(IntPtr.Zero, true, timerName);

                            // Retrieve the error code that occurred when the timer was created
                            int error = Marshal.GetLastWin32Error();
                            // A name already in use opens that timer and sets ERROR_ALREADY_EXISTS, so
                            // its handle is closed and the suffixes 1, 2, … are tried in turn.
                            while (hTimer != IntPtr.Zero && error == WindowsHelper.WindowsAPI.ERROR_ALREADY_EXISTS)
                            {
                                WindowsHelper.WindowsAPI.CloseHandle(hTimer);
                                i++;
                                timerName = GetType().Name + i.ToString();
                                hTimer = WindowsHelper.WindowsAPI.CreateWaitableTimer(IntPtr.Zero, true, timerName);
                                error = Marshal.GetLastWin32Error();
                            }

                            // For any other error: Throw the exception and leave the timer closed
                            if (hTimer == IntPtr.Zero)
                            {
                                throw new Win32Exception(error);
                            }
                        }

                        // The timer callback is delivered only to the thread that set the timer,
                        // and only while it waits alertably, so that thread must both set the
                        // timer and sleep.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(SetTimerThread), this);
                    }
                    else
                    {
                        // We are disabling the timer
                        if (hTimer != IntPtr.Zero)
                        {
                            // set the state to non-signaled and cancel the APC callback
                            WindowsHelper.WindowsAPI.CancelWaitableTimer(hTimer);
                            // Clearing the handle makes the next enable create a fresh timer.
                            Close();
                        }
                    }
                }
            }
        }

        private static void SetTimerThread(object state)
        {
            // Interval is in milliseconds, and the due time below is in 100-nanosecond units, so
            // 100 ms becomes -1,000,000.
            WaitableTimer timer = (WaitableTimer)state;
            // Negative value means "relative" time instead of absolute.
            long dueTime = (long)(-timer.Interval * 10000d);

            WindowsHelper.WindowsAPI.TimerAPCProc proc = new WindowsHelper.WindowsAPI.TimerAPCProc(timer.TimerTrigger);

            // A period of 0 makes this a one-shot timer; repeating comes from TimerTrigger
            // re-enabling. The last argument lets the signal wake the computer from suspend.
            IntPtr handle = timer.hTimer;
            if (!WindowsHelper.WindowsAPI.SetWaitableTimer(handle, ref dueTime, 0, proc, IntPtr.Zero, timer.ResumeSuspended))
            {
                // The timer was not set (Stop or Dispose closed the handle), so no call will come.
                return;
            }

            // Stay in an alertable thread state so that the APC proc gets called. The sleep wakes
            // each second and ends once Stop or Dispose has closed this timer's handle.
            while (WindowsHelper.WindowsAPI.SleepEx(1000, true) == 0 && timer.hTimer == handle)
            {
            }
            // proc must outlive the wait, or the collector may free it before the timer calls it.
            GC.KeepAlive(proc);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void TimerTrigger(IntPtr lpArgToCompletionRoutine, uint dwTimerLowValue, uint dwTimerHighValue)
        {
            // A Stop that came first leaves the timer stopped.
            if (!enabled)
                return;
            // We are no longer enabled
            enabled = false;

            try
            {
                // The handlers run on another pool thread, so the alertable sleep can return and
                // its thread is released.
                ThreadPool.QueueUserWorkItem(new WaitCallback(TimerTriggerCallback), this);
            }
            finally
            {
                // Always do this
                this.Enabled = this.AutoReset;
            }
        }

        private static void TimerTriggerCallback(object state)
        {
            if (state is WaitableTimer)
            {
                WaitableTimer timer = (WaitableTimer)state;
                // The local copy keeps an unsubscribe between the null check and the call from
                // leaving a null delegate.
                ElapsedEventHandler temp = timer.elapsed;
                if (temp != null)
                {
                    ElapsedEventArgs e = new ElapsedEventArgs(DateTime.Now);
                    // BeginInvoke queues the call to the synchronizing object's thread without
                    // waiting. Otherwise the handler runs on this pool thread.
                    if (timer.SynchronizingObject != null && timer.SynchronizingObject.InvokeRequired)
                    {
                        timer.SynchronizingObject.BeginInvoke(temp, new object[] { timer, e });
                    }
                    else
                    {
                        temp(timer, e);
                    }
                }
            }
        }

        [DefaultValue(100)]
        public double Interval
        {
            get { return interval; }
            set
            {
                if (value <= 0d)
                    throw new ArgumentException("The interval is less than or equal to zero");
                interval = value;
                // Changing Interval while running restarts the full countdown.
                if (Enabled)
                {
                    // Restart timer
                    Stop();
                    Start();
                }
            }
        }

        public event ElapsedEventHandler Elapsed
        {
            // Synchronized locks this instance, so adds and removes from different threads are
            // serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { elapsed += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { elapsed -= value; }
        }

        public class ElapsedEventArgs : EventArgs
        {
            private readonly DateTime signalTime;

            public ElapsedEventArgs(DateTime time)
            {
                signalTime = time;
            }

            public DateTime SignalTime
            {
                get { return signalTime; }
            }
        }
        public delegate void ElapsedEventHandler(object sender, ElapsedEventArgs e);

        [DefaultValue(true)]
        public bool AutoReset
        {
            get { return autoReset; }
            set { autoReset = value; }
        }

        public void Start()
        {
            Enabled = true;
        }

        public void Stop()
        {
            Enabled = false;
        }

        [DefaultValue((string)null)]
        public ISynchronizeInvoke SynchronizingObject
        {
            get { return syncObj; }
            set { syncObj = value; }
        }

        protected void Close()
        {
            if (hTimer != IntPtr.Zero)
            {
                WindowsHelper.WindowsAPI.CloseHandle(hTimer);
                hTimer = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This runs only once. It closes the handle from both Dispose and the finalizer.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposed)
            {
                Close();
                disposed = true;
            }
        }
    }
}
