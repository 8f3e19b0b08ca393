using GartaZa;
using GartaZa.form;
using Nice.Com;
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 알림 팝업: AgentDataController가 받은 요청으로 열고 닫음.
    /// </summary>
    public class PopupTests
    {
        private class Ctl : AgentDataController
        {
            public Ctl() : base(new AgentController(), null) { }
            public string Receive(string data) { return OnReceive("127.0.0.1:1", data); }
        }

        public PopupTests()
        {
            string errMsg;
            DbManager.Instance.UpdateScheme(out errMsg);
            AppConfig.ShopEnv.UseAgentPopup = "1";
            AppConfig.ShopEnv.UseNewOrderAlarm = "01";
        }

        private static Form GetForm(Ctl ctl, string field)
        {
            return (Form)typeof(AgentDataController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
        }

        // 폼을 만든 이 스레드의 메시지를 처리하며 BeginInvoke 작업을 기다림
        private static bool WaitVisible(Form form, bool visible)
        {
            for (int i = 0; i < 100 && form.Visible != visible; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return form.Visible == visible;
        }

        [Fact]
        public void N310_OpensCallPopup_N330_ClosesIt()
        {
            var ctl = new Ctl();
            Form form = GetForm(ctl, "_frmCallNotification");

            string res = ctl.Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"N310\",\"TBL_NO\":\"001\",\"TBL_NM\":\"1번\",\"UUID\":\"P1\",\"CALL_SVC_LIST\":[{\"CALL_SVC_CD\":\"0001\",\"CALL_SVC_NM\":\"물\",\"CALL_SVC_QTY\":2}]}");
            string orderNo = DataProvider.GetValue(res, "ORDER_NO");
            Assert.True(WaitVisible(form, true), res);
            Assert.Equal("1번 테이블 요청", form.Controls["lblTableInfo"].Text);
            Assert.Equal("물", ((ListView)form.Controls["lvService"]).Items[0].Text);

            ctl.Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"N330\",\"ORDER_NO\":\"" + orderNo + "\",\"UUID\":\"P1\"}");
            Assert.True(WaitVisible(form, false));
        }

        [Fact]
        public void N340_OpensCashPopup_N380_ClosesIt()
        {
            var ctl = new Ctl();
            Form form = GetForm(ctl, "_frmCashCallNotification");

            string res = ctl.Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"N340\",\"UUID\":\"P2\",\"ORDER_NO\":\"P2000001\",\"TBL_NO\":\"002\",\"TBL_NM\":\"2번\",\"EXP_PAY_AMT\":15000}");
            Assert.True(WaitVisible(form, true), res);
            Assert.Equal("15,000원", form.Controls["lblAmount"].Text);

            ctl.Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"N380\",\"ORDER_NO\":\"P2000001\",\"UUID\":\"P2\"}");
            Assert.True(WaitVisible(form, false));
        }

        [Fact]
        public void OrderAlarm_OpensNewOrderPopup_N630_ClosesIt()
        {
            var ctl = new Ctl();
            Form form = GetForm(ctl, "_frmNewOrderAlarm");

            ctl.OrderAlarm("003", "P3", "3번");
            Assert.True(WaitVisible(form, true));
            Assert.Equal("3번 신규 주문", form.Controls["lblTableInfo"].Text);

            ctl.Receive("{\"VERSION\":\"0010\",\"WORK_CD\":\"N630\",\"ORDER_NO\":\"\",\"UUID\":\"P3\"}");
            Assert.True(WaitVisible(form, false));
        }

        [Fact]
        public void OkposCheck_NoOkposProcess_ShowsAlert_CloseFormClosesIt()
        {
            var ctl = new Ctl();
            var manager = (AlertFormManager)typeof(AgentDataController).GetField("_alertFormManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
            // 점검 타이머가 부르는 CheckOKProc: OKPos 프로세스가 없으면 알림창을 띄우고 그 스레드에서 메시지 루프를 돈다
            var check = new Thread(() => typeof(AgentDataController).GetMethod("CheckOKProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, null)) { IsBackground = true };
            check.Start();
            Func<FrmAlert> alert = () => (FrmAlert)typeof(AlertFormManager).GetField("_frmAlert", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            for (int i = 0; i < 100 && (alert() == null || !alert().IsHandleCreated || alert().Controls["lblMsgText"].Text == ""); i++) Thread.Sleep(50);
            Assert.Equal("OKPOS 실행여부를 확인해주세요!", alert().Controls["lblMsgText"].Text);

            manager.CloseForm();
            for (int i = 0; i < 100 && !alert().IsDisposed; i++) Thread.Sleep(50);
            Assert.True(alert().IsDisposed);
            // 창이 닫히면 그 메시지 루프도 끝나 점검 스레드가 돌아온다
            Assert.True(check.Join(5000));
        }
    }
}
