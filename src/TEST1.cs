/*
 * Test form that builds robot-system requests from the text boxes, sends them through
 * SendDataToAgv and shows the reply as indented JSON in tbReply. Create and first-in both post to
 * the create path. Append and complete need the robot task id typed into tbTaskId, normally the
 * taskid from a create reply. Each call runs on the UI thread, so the form waits for the reply.
 */
using GARVOZA.ZhiQianAPI;
using GARVOZA.ZhiQianAPI.ZhiQianModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>智千测试: sends the four robot-system calls of SendDataToAgv with typed-in values and shows the reply.</summary>
    public partial class TEST1 : Form
    {
        private static TEST1 _formInstance;
        //单件设计模式
        public static TEST1 FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new TEST1();
                }
                return TEST1._formInstance;
            }
            set { TEST1._formInstance = value; }
        }

        public TEST1()
        {
            InitializeComponent();
            // Because the constructor also stores itself, FormInstance returns the most recently
            // constructed form, even one created with new.
            _formInstance = this;
        }

        private List<BoxList> TypedBox()
        {
            BoxList box = new BoxList();
            box.src = tbSrc.Text.Trim();
            box.dst = tbDst.Text.Trim();
            box.box = tbBox.Text.Trim();
            // int.Parse throws on an empty or non-numeric value. Since this runs inside the Send
            // lambda, the message is shown in tbReply and nothing is posted.
            box.rgsTaskId = int.Parse(tbRgsTaskId.Text.Trim());
            return new List<BoxList> { box };
        }

        // Orders are opened with appendflag true, so the 追加 and 结束追加 buttons can follow.
        private CreateOrder TypedCreateOrder()
        {
            CreateOrder createOrder = new CreateOrder();
            createOrder.zoneid = 0;
            createOrder.poolid = 1;
            // A 17-digit local timestamp running from the year down to milliseconds.
            createOrder.orderno = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            createOrder.appendflag = true;
            createOrder.boxlist = TypedBox();
            return createOrder;
        }

        private void Send(Func<object> call)
        {
            try
            {
                // A failed HTTP call does not reach the catch below: SendDataToAgv returns its
                // code "-1" object, which is shown like any reply.
                tbReply.Text = JsonConvert.SerializeObject(call(), Formatting.Indented);
            }
            catch (Exception ex)
            {
                tbReply.Text = ex.Message;
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            Send(() => SendDataToAgv.SendOutOrInvTasksToAgv(TypedCreateOrder()));
        }

        private void btnFirstIn_Click(object sender, EventArgs e)
        {
            Send(() => SendDataToAgv.SendFirstInTaskToAgv(TypedCreateOrder()));
        }

        private void btnAppend_Click(object sender, EventArgs e)
        {
            Send(() =>
            {
                AppendOrder appendOrder = new AppendOrder();
                appendOrder.taskid = int.Parse(tbTaskId.Text.Trim());
                appendOrder.boxlist = TypedBox();
                return SendDataToAgv.SendSuperaddTaskToAgv(appendOrder);
            });
        }

        private void btnComplete_Click(object sender, EventArgs e)
        {
            Send(() =>
            {
                CompleteOrder completeOrder = new CompleteOrder();
                completeOrder.taskid = int.Parse(tbTaskId.Text.Trim());
                return SendDataToAgv.SendStopAppendTaskToAgv(completeOrder);
            });
        }
    }
}
