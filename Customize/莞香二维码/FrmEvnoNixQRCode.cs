/*
 * Full-screen window showing a QR image built from a URL. The first image is drawn on load; later
 * ones come through RefreshPic, which marshals onto the UI thread, and CloseForm may be called
 * from any thread. Each draw moves the window onto the second screen when one exists, otherwise
 * the first, and sizes the picture to 90% of the working area.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Customize.莞香二维码
{
    public class FrmEvnoNixQRCode : Form
    {
        /// <summary>
        /// EvnoNix subscribes to RefreshEvent to pass new URLs to RefreshPic.
        /// </summary>
        public delegate void RefreshPictrue(string url);
        public event RefreshPictrue RefreshEvent;

        private System.ComponentModel.IContainer components;
        private PictureBox picQRCode;
        private string url;
        public FrmEvnoNixQRCode(string url)
        {
            // 初始化组件
            InitializeComponent();
            this.url = url;
        }
        /// <summary>
        /// Load runs on the UI thread, so the first image is applied directly without Invoke.
        /// </summary>
        private void FormCodes_Load(object sender, EventArgs e)
        {
            //第一次刷新图片
            RefreshPic(url, true);
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void CloseForm()
        {
            // CloseForm can be called from a thread other than the UI thread, so the close is
            // marshalled through Invoke; a window already closed has no handle and is left to Close.
            if (this.IsHandleCreated && this.InvokeRequired)
            {
                this.Invoke(new Action(CloseWindows));
                return;
            }
            this.Close();
        }
        /// <summary>
        /// 刷新图片
        /// </summary>
        public void RefreshPic(string url, bool isFirstGet = false)
        {
            Bitmap img = Weighing.Comm.QRCodeHelper.Make(url, 800, 560);
            if (isFirstGet)
            {
                //刷新UI界面
                _RefreshPic(img);
            }
            else
            {
                //刷新UI界面
                picQRCode.Invoke(new Action(() =>
                {
                    _RefreshPic(img);
                }));
            }
        }

        /// <summary>
        /// 刷新UI界面
        /// </summary>
        private void _RefreshPic(Bitmap img)
        {
            this.picQRCode.Image = img;
            this.FormBorderStyle = FormBorderStyle.None;
            //判断是否有第二块屏幕
            if (Screen.AllScreens.Count() > 1)
            {
                this.DesktopBounds = Screen.AllScreens[1].Bounds;
            }
            else
            {
                this.DesktopBounds = Screen.AllScreens[0].Bounds;
            }
            this.WindowState = FormWindowState.Maximized;

            //调整大小
            Rectangle r = Screen.GetWorkingArea(this);
            this.picQRCode.Margin = new Padding(80, 80, 80, 80);
            // Example: a 1920x1040 working area gives a 1728x936 picture at left 96 and top 52,
            // centred in the area; the picture box stretches the image to that size.
            int width = (int)(r.Width * 0.9);
            int height = (int)(r.Height * 0.9);
            this.picQRCode.Left = (r.Width - width) / 2;
            this.picQRCode.Top = (r.Height - height) / 2;
            this.picQRCode.ClientSize = new System.Drawing.Size(width, height);
            this.picQRCode.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器

        private void InitializeComponent()
        {
            this.picQRCode = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).BeginInit();
            this.SuspendLayout();
            // 
            // picQRCode
            // 
            this.picQRCode.Location = new System.Drawing.Point(1, 0);
            this.picQRCode.Margin = new System.Windows.Forms.Padding(30);
            this.picQRCode.Name = "picQRCode";
            this.picQRCode.Padding = new System.Windows.Forms.Padding(20);
            this.picQRCode.Size = new System.Drawing.Size(534, 258);
            this.picQRCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picQRCode.TabIndex = 0;
            this.picQRCode.TabStop = false;
            // 
            // FrmEvnoNixQRCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 263);
            this.Controls.Add(this.picQRCode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmEvnoNixQRCode";
            this.Padding = new System.Windows.Forms.Padding(20);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmEvnoNixQRCode";
            this.Load += new System.EventHandler(this.FormCodes_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picQRCode)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Invoke target used by CloseForm when it is called off the UI thread.
        /// </summary>
        void CloseWindows()
        {
            this.Close();
        }
    }
}
