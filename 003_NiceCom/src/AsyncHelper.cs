/*
 * Runs caller delegates on background threads and can interrupt them. ThreadStart applies the run
 * option, records each new thread in a shared list and starts ThreadProc with the thread, delegate
 * and arguments. ThreadProc runs the delegate under one instance-wide lock, so delegates from the
 * same helper execute one at a time, then removes its thread from the list. Stop empties the list,
 * then interrupts and joins each thread it took.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Nice.Com
{
    public class AsyncHelper : IDisposable {
        public delegate void ASyncMethodHandler();
        public delegate void ASyncMethodParamHandler(object[] args);

        /// <summary>
        /// When a thread is still alive, Stop ends it first, Escape skips the new run but reports
        /// success, and any other value starts another thread.
        /// </summary>
        private readonly AsyncRunOption _runOpt;

        private readonly List<Thread> _thrLst = new List<Thread>();
        /// <summary>
        /// Held for each delegate's whole run, so a second thread waits here until the first
        /// finishes.
        /// </summary>
        private readonly object _dummy = new object();

        /// <summary>
        /// Keeps the last failure; a later success does not clear it.
        /// </summary>
        private string _errMsg = "";

        public AsyncHelper(AsyncRunOption runOpt) {
            this._runOpt = runOpt;
        }
        ~AsyncHelper() {
            Dispose();
        }
        public void Dispose() {
            this.Stop();
            GC.SuppressFinalize(this);
        }
        private bool ThreadStart(object method, object[] args) {
            // Check args
            if (method == null) {
                this._errMsg = "[Async] Parameter Error";
                return false;
            }
            // Stop thread
            if (this.IsRunning) {
                if (this._runOpt == AsyncRunOption.Stop) {
                    this.Stop();
                } else if (this._runOpt == AsyncRunOption.Escape) {
                    return true;
                }
            }
            // Create
            Thread thrd = new Thread(this.ThreadProc);
            thrd.IsBackground = true;
            // Added before Start so IsRunning and Stop can already see the thread.
            lock(((ICollection)this._thrLst).SyncRoot) {
                this._thrLst.Add(thrd);
            }
            // Start
            try {
                // The thread object travels with the call so ThreadProc can remove exactly itself.
                thrd.Start(new object[] { thrd, method, args });
            } catch (Exception ex) {
                this._errMsg = ex.Message;
                return false;
            }
            return true;
        }
        private void ThreadProc(object arg) {
            object[] objArr = (object[]) arg;
            try {
                lock(this._dummy) {
                    if (objArr[1] is ASyncMethodHandler handler1) {
                        handler1();
                    } else {
                        ((ASyncMethodParamHandler)objArr[1])((object[])objArr[2]);
                    }
                }
            } catch (ThreadInterruptedException) {
                // Stop broke the thread out of a wait, sleep or the lock.
            } finally {
                // 스레드 끝
                try {
                    // Guarded so an interrupt arriving while waiting for this lock cannot escape
                    // the finally.
                    lock(((ICollection)this._thrLst).SyncRoot) {
                        this._thrLst.Remove((Thread) objArr[0]);
                    }
                } catch (ThreadInterruptedException) {
                }
            }
        }
        private static bool ThreadCheck(Thread thread) {
            return thread != null && thread.IsAlive;
        }

        public bool Run(ASyncMethodHandler method) {
            return this.ThreadStart(method, null);
        }
        public bool Run(ASyncMethodParamHandler method, params object[] args) {
            return this.ThreadStart(method, args);
        }
        public void Stop() {
            Thread[] thrArr;
            lock(((ICollection)this._thrLst).SyncRoot) {
                // Copying and clearing under the lock, then joining outside it, lets ending
                // threads take the lock in ThreadProc instead of deadlocking.
                thrArr = this._thrLst.ToArray();
                this._thrLst.Clear();
            }
            for (int i = thrArr.Length-1; i > -1 ; i--) {
                if (ThreadCheck(thrArr[i])) {
                    try {
                        // The interrupt only takes effect once the thread blocks, sleeps or waits
                        // for a lock, so Join may wait until the delegate returns.
                        thrArr[i].Interrupt();
                        thrArr[i].Join();
                    } catch (Exception ex) {
                        Console.WriteLine("error: " + ex.Message);
                    }
                }
            }
        }
        public bool IsRunning {
            get {
                lock(((ICollection)this._thrLst).SyncRoot) {
                    for (int i = 0; i < this._thrLst.Count; i++) {
                        if (ThreadCheck(this._thrLst[i])) {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }

        public string ErrorMessage {
            get {
                return this._errMsg;
            }
        }
    }
}
