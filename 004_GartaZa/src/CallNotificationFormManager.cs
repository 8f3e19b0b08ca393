/*
 * Queues service-call notifications and shows them in one FrmCallNotification window that a
 * background thread runs. ShowForm and ShowCashForm add a CallService_Res to the shared list and
 * start a form thread if none is alive. That thread builds the window, checks the list every 10 ms
 * while pumping window messages itself, and redraws whenever the count changes. Entries leave the
 * list through CloseForm or when the window reports an order closed; the second path also raises
 * FormCloseEvent. When the list is empty the loop ends, the window closes and the thread exits, so
 * the next Show call starts a fresh thread.
 */
using GartaZa.data.model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace GartaZa
{
    public class CallNotificationFormManager
    {
        private const string TAG = "CallNotificationFormManager";

        /// <summary>
        /// Shared between the caller thread and the form thread under a lock on the list itself;
        /// the form loop polls its Count rather than being signalled.
        /// </summary>
        private List<CallService_Res> callNotificationList = new List<CallService_Res>();
        /// <summary>
        /// Replaced with a new Thread each time a Show call finds it not alive, because a Thread
        /// object cannot be started again once it has run.
        /// </summary>
        private Thread formThread;

        /// <summary>
        /// Raised by ChildFormCloseEventMethod with the order number after the matching entry has
        /// been removed. CloseForm does not raise it.
        /// </summary>
        public delegate void FormCloseHandler(string orderNumber);
        public event FormCloseHandler FormCloseEvent;

        public CallNotificationFormManager()
        {
            // An unstarted thread here means the first IsAlive check in ShowForm or ShowCashForm
            // reads false instead of dereferencing null.
            this.formThread = new Thread(ShowFormThreadProc);
        }

        public void ShowForm(CallService_Res callService_Res)
        {
            try
            {
                // The entry is added under the lock, so the form thread never reads the list
                // mid-change. It is added before the alive check, so a newly started loop finds
                // Count above zero and does not exit at once.
                lock (this.callNotificationList)
                    this.callNotificationList.Add(callService_Res);

                // If a thread is already running, that loop picks up the new entry. The entry is
                // then shown with that loop's label and layout, plain or cash, whichever Show
                // method started it.
                if (this.formThread.IsAlive == false)
                {
                    this.formThread = new Thread(ShowFormThreadProc);
                    this.formThread.Start();
                    Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, TAG);
            }
        }

        /// <summary>
        /// Same as ShowForm, except that a newly started thread runs ShowCashFormThreadProc.
        /// </summary>
        public void ShowCashForm(CallService_Res callService_Res)
        {
            try
            {
                lock (this.callNotificationList)
                    this.callNotificationList.Add(callService_Res);

                if (this.formThread.IsAlive == false)
                {
                    this.formThread = new Thread(ShowCashFormThreadProc);
                    this.formThread.Start();
                    Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, TAG);
            }
        }

        /// <summary>
        /// Removes only the first entry whose ORDER_NO matches; an unknown number leaves the list
        /// unchanged. The break right after Remove stops the foreach from advancing over the
        /// changed list.
        /// </summary>
        public void CloseForm(String orderNumber)
        {
            try
            {
                lock (this.callNotificationList)
                foreach (var data in this.callNotificationList)
                {
                    if (data.ORDER_NO == orderNumber)
                    {
                        this.callNotificationList.Remove(data);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, TAG);
            }
        }

        /// <summary>
        /// Runs on its own thread and owns the window for its whole life. There is no
        /// Application.Run, so the Application.DoEvents call in the loop is what lets the window
        /// handle its messages.
        /// </summary>
        private void ShowFormThreadProc()
        {
            try
            {
                // lastCount holds the count at the last redraw. i stays 0, so the window always
                // shows the first entry in the list.
                int lastCount = 0;
                int i = 0;
                var frmCallNotification = new FrmCallNotification();
                frmCallNotification.FormCloseEvent += (orderNumber) =>
                {
                    this.ChildFormCloseEventMethod(orderNumber);
                };
                frmCallNotification.Show();

                // Ends once every entry has been removed, by CloseForm or by the window's close
                // event, and then closes the window.
                while (this.callNotificationList.Count > 0)
                {
                    // Redraws only when the count differs from the last redraw, and plays the
                    // sound only when it has grown. For example, going from 1 to 2 entries plays
                    // the sound and refreshes, while going from 2 to 1 refreshes silently.
                    lock (this.callNotificationList)
                    if (lastCount != this.callNotificationList.Count && this.callNotificationList.Count > 0)
                    {
                        if (AppConfig.GetIsUseAgentPopupSound())
                        {
                            if (lastCount < this.callNotificationList.Count)
                            {
                                frmCallNotification.PlaySound();
                            }
                        }
                        lastCount = this.callNotificationList.Count;
                        frmCallNotification.CallCount = this.callNotificationList.Count;
                        frmCallNotification.TableInfo = this.callNotificationList[i].TBL_NM + " 테이블 요청";
                        frmCallNotification.OrderNumber = this.callNotificationList[i].ORDER_NO;

                        // Rebuilt on every redraw so services from an entry shown earlier do not
                        // linger.
                        frmCallNotification.ServiceInfoList = new List<FrmCallNotification.ServiceInfo>();
                        foreach (var svcInfo in this.callNotificationList[i].CALL_SVC_LIST)
                        {
                            frmCallNotification.ServiceInfoList.Add(new FrmCallNotification.ServiceInfo()
                            {
                                serviceName = svcInfo.CALL_SVC_NM,
                                serviceQuantity = svcInfo.CALL_SVC_QTY
                            });

                            // INS_DATE is read as year, month and day from its first 4, 2 and 2
                            // characters, and INS_TIME as hour, minute and second from three
                            // pairs, so "093015" becomes "09:30:15". Shorter values fall back to
                            // the current time, without seconds. CallDateTime is set once per
                            // service, so the last service's time is the one that stays.
                            if (svcInfo.INS_DATE.Length >= 8 && svcInfo.INS_TIME.Length >= 6)
                            {
                                var date = Convert.ToDateTime(svcInfo.INS_DATE.Substring(0, 4) + " " + svcInfo.INS_DATE.Substring(4, 2) + " " + svcInfo.INS_DATE.Substring(6, 2));
                                var time = Convert.ToDateTime(svcInfo.INS_TIME.Substring(0, 2) + ":" + svcInfo.INS_TIME.Substring(2, 2) + ":" + svcInfo.INS_TIME.Substring(4, 2));
                                // "tt hh" gives a 12-hour clock with the current culture's AM/PM
                                // designator.
                                frmCallNotification.CallDateTime = date.ToString("yyyy년 MM월 dd일") + time.ToString(" tt hh시 mm분 ss초");
                            }
                            else
                            {
                                frmCallNotification.CallDateTime = DateTime.Now.ToString("yyyy년 MM월 dd일 tt hh시 mm분");
                            }
                        }

                        frmCallNotification.SetFormData(false);
                    }
                    Thread.Sleep(10);
                    Application.DoEvents();
                }

                frmCallNotification.Close();
            }
            catch (ThreadInterruptedException ie)
            {
                Console.WriteLine("interrupted by close response : " + ie.Message);
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, TAG);
            }
        }

        /// <summary>
        /// Mirrors ShowFormThreadProc, but labels the request as a cash payment, fills servicePrice
        /// instead of serviceQuantity, and passes true to SetFormData.
        /// </summary>
        private void ShowCashFormThreadProc()
        {
            try
            {
                int lastCount = 0;
                int i = 0;
                var frmCallNotification = new FrmCallNotification();
                frmCallNotification.FormCloseEvent += (orderNumber) =>
                {
                    this.ChildFormCloseEventMethod(orderNumber);
                };
                frmCallNotification.Show();

                while (this.callNotificationList.Count > 0)
                {
                    lock (this.callNotificationList)
                    if (lastCount != this.callNotificationList.Count && this.callNotificationList.Count > 0)
                    {
                        if (AppConfig.GetIsUseAgentPopupSound())
                        {
                            if (lastCount < this.callNotificationList.Count)
                            {
                                frmCallNotification.PlaySound();
                            }
                        }
                        lastCount = this.callNotificationList.Count;
                        frmCallNotification.CallCount = this.callNotificationList.Count;
                        frmCallNotification.TableInfo = this.callNotificationList[i].TBL_NM + " 테이블 현금결제 요청";
                        frmCallNotification.OrderNumber = this.callNotificationList[i].ORDER_NO;

                        frmCallNotification.ServiceInfoList = new List<FrmCallNotification.ServiceInfo>();
                        foreach (var svcInfo in this.callNotificationList[i].CALL_SVC_LIST)
                        {
                            // CALL_SVC_QTY is shown here as an amount formatted with "N0": group
                            // separators and no decimals, so 15000 becomes "15,000" in a culture
                            // that uses commas.
                            frmCallNotification.ServiceInfoList.Add(new FrmCallNotification.ServiceInfo()
                            {
                                serviceName = svcInfo.CALL_SVC_NM,
                                servicePrice = svcInfo.CALL_SVC_QTY.ToString("N0")
                            });

                            if (svcInfo.INS_DATE.Length >= 8 && svcInfo.INS_TIME.Length >= 6)
                            {
                                var date = Convert.ToDateTime(svcInfo.INS_DATE.Substring(0, 4) + " " + svcInfo.INS_DATE.Substring(4, 2) + " " + svcInfo.INS_DATE.Substring(6, 2));
                                var time = Convert.ToDateTime(svcInfo.INS_TIME.Substring(0, 2) + ":" + svcInfo.INS_TIME.Substring(2, 2) + ":" + svcInfo.INS_TIME.Substring(4, 2));
                                frmCallNotification.CallDateTime = date.ToString("yyyy년 MM월 dd일") + time.ToString(" tt hh시 mm분 ss초");
                            }
                            else
                            {
                                frmCallNotification.CallDateTime = DateTime.Now.ToString("yyyy년 MM월 dd일 tt hh시 mm분");
                            }
                        }

                        frmCallNotification.SetFormData(true);
                    }
                    Thread.Sleep(10);
                    Application.DoEvents();
                }

                frmCallNotification.Close();
            }
            catch (ThreadInterruptedException ie)
            {
                Console.WriteLine("interrupted by close response : " + ie.Message);
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, TAG);
            }
        }

        /// <summary>
        /// Handles the window's close event. It removes the first entry with that order number,
        /// which lets the polling loop see the count drop or end, and then forwards the number to
        /// FormCloseEvent subscribers.
        /// </summary>
        private void ChildFormCloseEventMethod(string orderNumber)
        {
            try
            {
                lock (this.callNotificationList)
                foreach (var data in this.callNotificationList)
                {
                    if (data.ORDER_NO == orderNumber)
                    {
                        this.callNotificationList.Remove(data);
                        break;
                    }
                }

                // Runs after the lock is released, so subscribers are not called while the list
                // lock is held.
                this.FormCloseEvent(orderNumber);
            }
            catch (Exception e)
            {
                LogManager.Instance.Write(e.Message, TAG);
            }
        }
    }
}
